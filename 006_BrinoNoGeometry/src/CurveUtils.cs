using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class CurveUtils
    {
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }

        public static XYZ GetMiddlePointOfCurve(this Curve curve)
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

        /// <summary>
        /// The points where two of the curves meet, end to end within the tolerance; each once.
        /// </summary>
        public static List<XYZ> GetConnectionPoints(List<Curve> curves, double tolerance)
        {
            var ends = curves.SelectMany((c, i) => new[] { (i, c.GetEndPoint(0)), (i, c.GetEndPoint(1)) }).ToList();
            var points = new List<XYZ>();
            foreach (var end in ends)
            {
                bool meets = ends.Any(other => other.Item1 != end.Item1 && other.Item2.DistanceTo(end.Item2) <= tolerance);
                if (meets && !points.Any(p => p.DistanceTo(end.Item2) <= tolerance))
                {
                    points.Add(end.Item2);
                }
            }
            return points;
        }
    }
}
