using Autodesk.Revit.DB;
using BrinoNo.Revit.InsertExtensions.Model.Base;
using BrinoNo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    /// <summary>
    /// Faces up; its length runs along its longest horizontal edge.
    /// </summary>
    public class RoofHost : ElementHost
    {
        public RoofHost(RoofBase element) : base(element)
        {
        }

        public override XYZ GetFacingOrientation() => XYZ.BasisZ;

        public override XYZ GetLocationLineDirection() => GetLocationLine().Direction;

        public override Line GetLocationLine() => Element.GetLongestEdge(XYZ.BasisZ);
    }
}
