/*
 * Gives the straight-line distance between two points through XYZ.DistanceTo.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class GeometryUtils
    {
        public static double Lenght(XYZ point1, XYZ point2)
        {
            return point1.DistanceTo(point2);
        }
    }
}
