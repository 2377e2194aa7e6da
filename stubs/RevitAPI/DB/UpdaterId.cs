// Stand-in for Revit's Autodesk.Revit.DB.UpdaterId: an updater's identity, the add-in id plus the updater's GUID.
using System;

namespace Autodesk.Revit.DB
{
    public class UpdaterId
    {
        public UpdaterId(AddInId addInId, Guid updaterGuid)
        {
            AddInId = addInId;
            UpdaterGuid = updaterGuid;
        }

        internal AddInId AddInId { get; }

        internal Guid UpdaterGuid { get; }

        public override bool Equals(object obj) => obj is UpdaterId other && other.UpdaterGuid == UpdaterGuid && Equals(other.AddInId, AddInId);

        public override int GetHashCode() => UpdaterGuid.GetHashCode();
    }
}
