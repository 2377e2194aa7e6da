using Autodesk.Revit.DB;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    /// <summary>
    /// A point-based instance, whose reference directions are taken in its own frame.
    /// </summary>
    public class PointBasedHost : FamilyInstanceHost
    {
        public PointBasedHost(FamilyInstance familyInstance) : base(familyInstance, false)
        {
        }

        protected override Transform _transform => Instance.GetTransform();
    }
}
