using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Geometry
{
    public static class ProjectionUtils
    {
        public static XYZ PointProjectionOnPlane(this Plane plane, XYZ point)
        {
            double distance = plane.Normal.DotProduct(point - plane.Origin);
            return point - plane.Normal * distance;
        }

        public static XYZ PointProjectionOnPlane(XYZ normal, XYZ origin, XYZ point)
        {
            return PointProjectionOnPlane(Plane.CreateByNormalAndOrigin(normal, origin), point);
        }

        /// <summary>
        /// The foot of the point on the line (bound lines are clamped to their ends).
        /// </summary>
        public static XYZ GetPointProjected(Line line, XYZ point)
        {
            return line.Project(point).XYZPoint;
        }

        /// <summary>
        /// The foot of the perpendicular from the point to the line; null when it falls beyond the
        /// line's ends.
        /// </summary>
        public static XYZ GetPointProjectedPerpendicular(Line line, XYZ point)
        {
            return PointUtils.IsPointInBoundLimits(point, line) ? line.GetPointOnLine(point) : null;
        }

        public static XYZ GetPointProjected(Curve curve, XYZ point)
        {
            return curve.Project(point).XYZPoint;
        }

        public static Line LineProjectationOnPlane(Plane plane, Line line)
        {
            return Line.CreateBound(PointProjectionOnPlane(plane, line.GetEndPoint(0)), PointProjectionOnPlane(plane, line.GetEndPoint(1)));
        }

        public static List<XYZ> PointsProjectionOnPlane(Plane plane, List<XYZ> points)
        {
            return points.Select(p => PointProjectionOnPlane(plane, p)).ToList();
        }
    }
}
