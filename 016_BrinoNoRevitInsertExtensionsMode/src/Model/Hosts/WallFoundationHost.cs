using Autodesk.Revit.DB;
using BrinoNo.Revit.InsertExtensions.Model.Base;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    /// <summary>
    /// A wall foundation runs along, and faces as, the wall it carries.
    /// </summary>
    public class WallFoundationHost : ElementHost
    {
        public WallFoundationHost(WallFoundation wallFoundation) : base(wallFoundation)
        {
        }

        private Wall Wall => (Wall)Element.Document.GetElement(((WallFoundation)Element).WallId);

        public override XYZ GetFacingOrientation() => Wall.Orientation;

        public override XYZ GetLocationLineDirection() => GetLocationLine().Direction;

        public override Line GetLocationLine() => (Line)((LocationCurve)Wall.Location).Curve;
    }
}
