using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils.GeometryUtils
{
    public static class ElementGeometryBoundaryUtils
    {
        /// <summary>
        /// The corners of the rectangle along the right and up directions that holds the element's
        /// points, or the given points. With atElementDepth the corners lie at the depth of the
        /// points' middle along the view direction, else in the plane through the origin; with
        /// boundingBoxWithoutGeometry the corners of the element's box stand in for missing
        /// geometry. The corners stay unset when there are no points.
        /// </summary>
        public static void GetMostDistantPointsOfElement(Element element, XYZ rightDirection, XYZ viewDirection, XYZ upDirection,
            ref XYZ bottomLeft, ref XYZ bottomRight, ref XYZ topLeft, ref XYZ topRight,
            bool atElementDepth, List<XYZ> points = null, bool boundingBoxWithoutGeometry = false)
        {
            points = points ?? GetAllPointsInGeometry(new List<Element> { element });
            if (points.Count == 0 && boundingBoxWithoutGeometry)
            {
                var box = element.get_BoundingBox(null);
                if (box != null)
                    points = new List<XYZ> { box.Min, box.Max, new XYZ(box.Min.X, box.Max.Y, box.Min.Z), new XYZ(box.Max.X, box.Min.Y, box.Min.Z) };
            }

            if (points.Count == 0)
                return;

            double left = points.Min(x => x.DotProduct(rightDirection));
            double right = points.Max(x => x.DotProduct(rightDirection));
            double bottom = points.Min(x => x.DotProduct(upDirection));
            double top = points.Max(x => x.DotProduct(upDirection));
            double depth = atElementDepth ? (points.Min(x => x.DotProduct(viewDirection)) + points.Max(x => x.DotProduct(viewDirection))) / 2 : 0;

            XYZ Corner(double r, double u) => rightDirection * r + upDirection * u + viewDirection * depth;

            bottomLeft = Corner(left, bottom);
            bottomRight = Corner(right, bottom);
            topLeft = Corner(left, top);
            topRight = Corner(right, top);
        }

        /// <summary>
        /// The vertices of the elements' solids, the points along their curves and their points.
        /// </summary>
        public static List<XYZ> GetAllPointsInGeometry(List<Element> elements)
        {
            var points = new List<XYZ>();
            foreach (var element in elements)
            {
                var geometry = element.get_Geometry(new Options());
                if (geometry != null)
                    AddPoints(geometry, points);
            }
            return points;
        }

        private static void AddPoints(IEnumerable<GeometryObject> geometry, List<XYZ> points)
        {
            foreach (var geometryObject in geometry)
            {
                if (geometryObject is Solid solid)
                    points.AddRange(solid.Edges.Cast<Edge>().SelectMany(x => x.Tessellate()));
                else if (geometryObject is Curve curve)
                    points.AddRange(curve.Tessellate());
                else if (geometryObject is Point point)
                    points.Add(point.Coord);
                else if (geometryObject is GeometryInstance instance)
                    AddPoints(instance.GetInstanceGeometry(), points);
            }
        }
    }
}
