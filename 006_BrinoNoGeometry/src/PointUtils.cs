using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class PointUtils
    {
        public static XYZ GetXYZWithZ(XYZ point, double z)
        {
            return new XYZ(point.X, point.Y, z);
        }

        /// <summary>
        /// How far the second point lies from the first along the direction; negative when it lies
        /// behind.
        /// </summary>
        public static double GetDistanceInVerctorWithSign(XYZ from, XYZ to, XYZ direction)
        {
            return (to - from).DotProduct(direction.Normalize());
        }

        public static bool IsTwoPointsEqualByDoubleComparison(XYZ first, XYZ second, double tolerance)
        {
            return XYZUtils.IsTwoPointsEqualByDoubleComparison(first, second, tolerance);
        }
    }
}
