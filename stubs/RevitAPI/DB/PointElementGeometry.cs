// Stand-in helper (no Revit counterpart): the outline that point-placed annotation elements (tags, text notes) draw in their view.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    internal static class PointElementGeometry
    {
        internal static IList<GeometryObject> Rectangle(Location location, double width, double height, IList<GeometryObject> fallback)
        {
            if (!(location is LocationPoint point)) return fallback;
            XYZ p = point.Point;
            XYZ a = new XYZ(p.X - width / 2, p.Y - height / 2, p.Z), b = new XYZ(p.X + width / 2, p.Y - height / 2, p.Z);
            XYZ c = new XYZ(p.X + width / 2, p.Y + height / 2, p.Z), d = new XYZ(p.X - width / 2, p.Y + height / 2, p.Z);
            return new List<GeometryObject> { Line.CreateBound(a, b), Line.CreateBound(b, c), Line.CreateBound(c, d), Line.CreateBound(d, a) };
        }
    }
}
