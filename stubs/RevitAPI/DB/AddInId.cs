// Stand-in for Revit's Autodesk.Revit.DB.AddInId: the GUID an add-in is registered by.
using System;

namespace Autodesk.Revit.DB
{
    public class AddInId
    {
        private readonly Guid _guid;

        public AddInId(Guid val) { _guid = val; }

        public override bool Equals(object obj) => obj is AddInId other && other._guid == _guid;

        public override int GetHashCode() => _guid.GetHashCode();
    }
}
