using Autodesk.Revit.DB;
using BrinoNo.Revit.InsertExtensions.Model.Base;
using BrinoNo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    /// <summary>
    /// A part faces the normal of its largest face; its length runs along its longest edge across
    /// that normal.
    /// </summary>
    public class PartHost : ElementHost
    {
        public PartHost(Part part) : base(part)
        {
        }

        public override XYZ GetFacingOrientation() => Element.GetLargestFaceNormal();

        public override XYZ GetLocationLineDirection() => GetLocationLine().Direction;

        public override Line GetLocationLine() => Element.GetLongestEdge(GetFacingOrientation());
    }
}
