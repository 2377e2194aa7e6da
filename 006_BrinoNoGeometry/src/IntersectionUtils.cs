using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Geometry
{
    public static class IntersectionUtils
    {
        /// <summary>
        /// The points where the curve meets the faces of the element's solids (instance geometry
        /// in model coordinates); each face hit is added to faces.
        /// </summary>
        public static List<XYZ> FindIntersectionsMethod(this Curve curve, Element element, ref List<Face> faces, UIApplication uiApp)
        {
            Options options = uiApp?.Application.Create.NewGeometryOptions() ?? new Options();
            options.ComputeReferences = true;
            return FindIntersections(curve, element, ref faces, options);
        }

        public static List<XYZ> FindIntersections(Curve curve, Element element, ref List<Face> faces, Options options)
        {
            if (faces == null)
                faces = new List<Face>();
            var points = new List<XYZ>();
            if (curve == null || element == null)
                return points;
            foreach (Solid solid in GetSolids(element.get_Geometry(options)))
            {
                foreach (Face face in solid.Faces)
                {
                    if (face.Intersect(curve, out IntersectionResultArray results) == SetComparisonResult.Overlap && results != null)
                    {
                        foreach (IntersectionResult result in results)
                            points.Add(result.XYZPoint);
                        faces.Add(face);
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Where the line, taken as unbounded, crosses the plane; null when it runs parallel.
        /// </summary>
        public static XYZ LinePlaneIntersectionRealNotProjection(Plane plane, Line line)
        {
            XYZ direction = line.Direction;
            double along = direction.DotProduct(plane.Normal);
            if (System.Math.Abs(along) < 1.0e-9)
                return null;
            XYZ origin = line.IsBound ? line.GetEndPoint(0) : line.Origin;
            double t = (plane.Origin - origin).DotProduct(plane.Normal) / along;
            return origin + direction * t;
        }

        /// <summary>
        /// Where the line, taken as unbounded, crosses the plane; null when it runs parallel.
        /// </summary>
        /// <summary>
        /// Where the curve meets the element's faces in the model, with the faces hit; transform is
        /// the one the hits are given in (the model's).
        /// </summary>
        public static List<XYZ> FindIntersectionsMethodEPP(Curve curve, Element element, ref List<Face> faces, ref Transform transform, Options options = null)
        {
            transform = Transform.Identity;
            return FindIntersections(curve, element, ref faces, options ?? new Options { ComputeReferences = true });
        }

        /// <summary>
        /// Where a line in the family's own coordinates meets the faces of an instance's symbol
        /// geometry, with the faces hit.
        /// </summary>
        public static List<XYZ> GetIntersectionsGeometryInstanceLocal(Line localLine, Element element, ref List<Face> faces)
        {
            faces = new List<Face>();
            var points = new List<XYZ>();
            foreach (GeometryInstance instance in element.get_Geometry(new Options { ComputeReferences = true })?.OfType<GeometryInstance>() ?? Enumerable.Empty<GeometryInstance>())
            {
                foreach (Solid solid in GetSolids(instance.GetSymbolGeometry()))
                {
                    foreach (Face face in solid.Faces)
                    {
                        if (face.Intersect(localLine, out IntersectionResultArray results) == SetComparisonResult.Overlap && results != null)
                        {
                            foreach (IntersectionResult result in results)
                                points.Add(result.XYZPoint);
                            faces.Add(face);
                        }
                    }
                }
            }
            return points;
        }

        public static XYZ LinePlaneIntersection(this Plane plane, Line line) => LinePlaneIntersectionRealNotProjection(plane, line);

        /// <summary>
        /// Where a line meets the plane (within its bounds when bound); null for other curves and
        /// when they do not meet.
        /// </summary>
        public static XYZ CurvePlaneIntersection(Curve curve, Plane plane)
        {
            if (!(curve is Line line))
                return null;
            XYZ point = LinePlaneIntersectionRealNotProjection(plane, line);
            if (point == null || !line.IsBound)
                return point;
            double along = (point - line.GetEndPoint(0)).DotProduct(line.Direction);
            return along >= -1.0e-9 && along <= line.Length + 1.0e-9 ? point : null;
        }

        /// <summary>
        /// The unbound line where two planes meet; null for parallel planes.
        /// </summary>
        public static Line PlanePlaneIntersection(Plane plane1, Plane plane2) => Extensions.PlaneExtensions.Intersect(plane1, plane2);

        internal static IEnumerable<Solid> GetSolids(GeometryElement geometryElement)
        {
            if (geometryElement == null)
                yield break;
            foreach (GeometryObject geometryObject in geometryElement)
            {
                if (geometryObject is Solid solid)
                    yield return solid;
                else if (geometryObject is GeometryInstance instance)
                    foreach (Solid inner in GetSolids(instance.GetInstanceGeometry()))
                        yield return inner;
            }
        }
    }
}
