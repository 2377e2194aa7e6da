/*
 * Hosts a wall that faces its orientation; its location line is the wall's location curve, cast to
 * a straight line.
 */
using Autodesk.Revit.DB;
using BrinoNo.Revit.InsertExtensions.Model.Base;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    public class WallHost : ElementHost
    {
        public WallHost(Wall wall) : base(wall)
        {
        }

        public override XYZ GetFacingOrientation() => ((Wall)Element).Orientation;

        public override Line GetLocationLine() => (Line)((LocationCurve)Element.Location).Curve;
    }
}
