/*
 * Models a floor as a host that faces straight up, with its length along its longest edge lying
 * across the vertical.
 */
using Autodesk.Revit.DB;
using BrinoNo.Revit.InsertExtensions.Model.Base;
using BrinoNo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    /// <summary>
    /// Faces up; its length runs along its longest horizontal edge.
    /// </summary>
    public class FloorHost : ElementHost
    {
        public FloorHost(Floor element) : base(element)
        {
        }

        /// <summary>
        /// Lets subclasses, such as roofs, reuse the floor framing for other elements.
        /// </summary>
        protected FloorHost(Element element) : base(element)
        {
        }

        public override XYZ GetFacingOrientation() => XYZ.BasisZ;

        public override XYZ GetLocationLineDirection() => GetLocationLine().Direction;

        /// <summary>
        /// Null when the element has no horizontal straight edge.
        /// </summary>
        public override Line GetLocationLine() => Element.GetLongestEdge(XYZ.BasisZ);
    }
}
