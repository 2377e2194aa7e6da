/*
 * Gathers, deduplicates and orders points taken from edges. GetPoints yields both end points of
 * every edge, so corners shared by edges repeat, and GetDistinctPoints can then collapse them
 * within PointTolerance.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Geometry.Extensions
{
    public static class PointsExtensions
    {
        public const double PointTolerance = 1.0e-6;

        public static List<XYZ> GetPoints(this IEnumerable<Edge> edges)
        {
            List<XYZ> points = new List<XYZ>();

            foreach (Edge edge in edges)
            {
                // Assumes each edge's curve is bound, since both end points are read.
                Curve curve = edge.AsCurve();
                points.Add(curve.GetEndPoint(0));
                points.Add(curve.GetEndPoint(1));
            }

            return points;
        }

        public static List<XYZ> GetDistinctPoints(this IEnumerable<XYZ> points)
        {
            List<XYZ> distinct = new List<XYZ>();

            foreach (XYZ point in points)
            {
                // Each point is checked only against points already kept, so the first point of a
                // near-equal group survives and the output keeps input order.
                if (!distinct.Any(p => p.IsAlmostEqualTo(point, PointTolerance)))
                {
                    distinct.Add(point);
                }
            }

            return distinct;
        }

        /// <summary>
        /// The two points farthest apart, in list order; an empty list when there are fewer than two.
        /// </summary>
        public static List<XYZ> GetMostDistantTwoPoints(this List<XYZ> points)
        {
            List<XYZ> result = new List<XYZ>();
            // Starting below zero lets the first pair be taken even at distance 0, so two
            // coincident points still give a pair.
            double maxDistance = -1;

            for (int i = 0; i < points.Count; i++)
            {
                for (int j = i + 1; j < points.Count; j++)
                {
                    double distance = points[i].DistanceTo(points[j]);
                    // Strict > keeps the earliest pair when distances tie.
                    if (distance > maxDistance)
                    {
                        maxDistance = distance;
                        result = new List<XYZ>() { points[i], points[j] };
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Points ordered by how far they lie along the direction, the farthest back first.
        /// </summary>
        public static List<XYZ> SortPointsInDirection(this List<XYZ> points, XYZ direction)
        {
            // The direction need not be unit length, since any positive scale keeps the order;
            // OrderBy is stable, so ties keep input order. With direction (1,0,0), (3,0,0) and
            // (1,5,0) come out as (1,5,0) then (3,0,0).
            return points.OrderBy(p => p.DotProduct(direction)).ToList();
        }
    }
}
