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
        public static double GetDistanceInVerctorWithSign(this XYZ from, XYZ to, XYZ direction)
        {
            return (to - from).DotProduct(direction.Normalize());
        }

        /// <summary>
        /// True when the point lies across the line between its ends.
        /// </summary>
        public static bool IsPointInBoundLimits(XYZ point, Line line)
        {
            double along = (point - line.GetEndPoint(0)).DotProduct(line.Direction);
            return along >= -1.0e-9 && along <= line.Length + 1.0e-9;
        }

        public static XYZ GetMiddlePoint(this XYZ first, XYZ second)
        {
            return (first + second) / 2.0;
        }

        public static bool IsTwoPointsEqualByDoubleComparison(XYZ first, XYZ second, double tolerance)
        {
            return XYZUtils.IsTwoPointsEqualByDoubleComparison(first, second, tolerance);
        }
    }
}
