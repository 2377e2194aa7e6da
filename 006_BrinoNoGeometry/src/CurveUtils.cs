using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class CurveUtils
    {
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        public static XYZ GetMiddlePointOfCurve(Curve curve)
        {
            return curve.Evaluate(0.5, true);
        }

        /// <summary>
        /// Where the two curves cross; null when they do not.
        /// </summary>
        public static XYZ GetCurvesIntersectionPoint(this Curve curve, Curve other)
        {
            return curve.Intersect(other, out IntersectionResultArray results) == SetComparisonResult.Overlap && results != null && results.Size > 0
                ? results.get_Item(0).XYZPoint
                : null;
        }
    }
}
