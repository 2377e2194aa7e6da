using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Geometry
{
    public static class ProjectionUtils
    {
        public static XYZ PointProjectionOnPlane(Plane plane, XYZ point)
        {
            double distance = plane.Normal.DotProduct(point - plane.Origin);
            return point - plane.Normal * distance;
        }

        public static List<XYZ> PointsProjectionOnPlane(Plane plane, List<XYZ> points)
        {
            return points.Select(p => PointProjectionOnPlane(plane, p)).ToList();
        }
    }
}
