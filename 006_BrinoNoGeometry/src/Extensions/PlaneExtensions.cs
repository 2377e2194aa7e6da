using Autodesk.Revit.DB;
using System;

namespace BrinoNo.Geometry.Extensions
{
    public static class PlaneExtensions
    {
        public const double ParallelTolerance = 1.0e-9;

        /// <summary>
        /// The unbound line where two planes meet; null for parallel planes.
        /// </summary>
        public static Line Intersect(this Plane plane1, Plane plane2)
        {
            XYZ direction = plane1.Normal.CrossProduct(plane2.Normal);
            if (direction.GetLength() < ParallelTolerance)
                return null;

            double d1 = plane1.Normal.DotProduct(plane1.Origin);
            double d2 = plane2.Normal.DotProduct(plane2.Origin);
            XYZ origin = (plane2.Normal.CrossProduct(direction) * d1 + direction.CrossProduct(plane1.Normal) * d2)
                         / direction.DotProduct(direction);

            return Line.CreateUnbound(origin, direction);
        }

        /// <summary>
        /// The point where the line crosses the plane; null when the line is parallel to the plane,
        /// or, with checkLineBounds, when a bound line ends before reaching it.
        /// </summary>
        public static XYZ Intersect(this Plane plane, Line line, bool checkLineBounds)
        {
            double cos = plane.Normal.DotProduct(line.Direction);
            if (Math.Abs(cos) < ParallelTolerance)
                return null;

            double t = plane.Normal.DotProduct(plane.Origin - line.Origin) / cos;

            if (checkLineBounds && line.IsBound && (t < -ParallelTolerance || t > line.Length + ParallelTolerance))
                return null;

            return line.Origin + line.Direction * t;
        }

        public static double DistanceTo(this Plane plane, XYZ point)
        {
            return point.DistanceTo(plane);
        }

        /// <summary>
        /// Distance between two parallel planes, measured from the second plane's origin.
        /// </summary>
        public static double DistanceTo(this Plane plane1, Plane plane2)
        {
            return plane2.Origin.DistanceTo(plane1);
        }

        public static bool IsOnPlane(this Plane plane, XYZ point, double tolerance)
        {
            return point.DistanceTo(plane) <= tolerance;
        }

        public static XYZ Project(this Plane plane, XYZ point)
        {
            return ProjectionUtils.PointProjectionOnPlane(plane, point);
        }

        /// <summary>
        /// The line through the projections of the line's ends. A line square to the plane
        /// projects to a point; it is then returned unchanged with keepSquareLine, else null.
        /// </summary>
        public static Line Project(this Plane plane, Line line, bool keepSquareLine)
        {
            XYZ start = plane.Project(line.GetEndPoint(0));
            XYZ end = plane.Project(line.GetEndPoint(1));
            if (start.DistanceTo(end) < ParallelTolerance)
                return keepSquareLine ? line : null;

            return Line.CreateBound(start, end);
        }
    }
}
