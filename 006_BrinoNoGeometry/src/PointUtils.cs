using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class PointUtils
    {
        public static XYZ GetXYZWithZ(XYZ point, double z)
        {
            return new XYZ(point.X, point.Y, z);
        }

        public static XYZ GetMiddlePoint(XYZ first, XYZ second)
        {
            return (first + second) / 2.0;
        }

        public static bool IsTwoPointsEqualByDoubleComparison(XYZ first, XYZ second, double tolerance)
        {
            return XYZUtils.IsTwoPointsEqualByDoubleComparison(first, second, tolerance);
        }
    }
}
