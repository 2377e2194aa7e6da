using Autodesk.Revit.DB;
using BrinoNo.Revit.InsertExtensions.Common.ExtensionMethods;
using BrinoNo.Revit.InsertExtensions.Model.Base;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    /// <summary>
    /// A family instance: it faces its facing orientation, and its length runs along its location
    /// line or, for a point-based instance, along its hand orientation.
    /// </summary>
    public class FamilyInstanceHost : ElementHost
    {
        public FamilyInstanceHost(FamilyInstance familyInstance, bool topByProject) : base(familyInstance, topByProject, false)
        {
        }

        protected FamilyInstance Instance => (FamilyInstance)Element;

        public override XYZ GetFacingOrientation() => Instance.FacingOrientation;

        public override XYZ GetLocationLineDirection() => GetLocationLine().Direction;

        public override Line GetLocationLine()
        {
            if (Instance.Location is LocationCurve locationCurve && locationCurve.Curve is Line line)
            {
                return line;
            }
            return Element.GetExtentLine(Instance.HandOrientation);
        }

        public override bool IsFacingFlipped() => Instance.FacingFlipped;

        public override bool IsHandFlipped() => Instance.HandFlipped;
    }
}
