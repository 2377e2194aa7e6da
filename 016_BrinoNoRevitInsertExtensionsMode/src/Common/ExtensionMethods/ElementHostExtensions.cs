using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;

namespace BrinoNo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class ElementHostExtensions
    {
        public static List<Face> GetFacesAll(this Element element)
        {
            return element.GetFacesAndTransformAll(false).Select(f => f.Face).ToList();
        }

        /// <summary>
        /// The faces of all the element's solids, each with the transform that places it in the
        /// model (instance geometry keeps its symbol faces and the instance transform).
        /// </summary>
        public static List<FaceAndTransfom> GetFacesAndTransformAll(this Element element, bool computeReferences)
        {
            var faces = new List<FaceAndTransfom>();
            AddFaces(element.get_Geometry(new Options { ComputeReferences = computeReferences }), Transform.Identity, faces);
            return faces;
        }

        private static void AddFaces(GeometryElement geometry, Transform transform, List<FaceAndTransfom> faces)
        {
            if (geometry == null)
            {
                return;
            }
            foreach (GeometryObject geometryObject in geometry)
            {
                if (geometryObject is Solid solid)
                {
                    faces.AddRange(solid.Faces.Cast<Face>().Select(f => new FaceAndTransfom(f, transform)));
                }
                else if (geometryObject is GeometryInstance instance)
                {
                    AddFaces(instance.GetSymbolGeometry(), instance.Transform, faces);
                }
            }
        }

        public static BuiltInCategory GetBuiltinCategoryOfElement(this Element element)
        {
            return element.Category == null ? BuiltInCategory.INVALID : (BuiltInCategory)element.Category.Id.IntegerValue;
        }

        /// <summary>
        /// The section height ("h") of the element or its type; 0 when it has none.
        /// </summary>
        public static double GetH(this Element element)
        {
            return ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(element, "h");
        }

        /// <summary>
        /// The section width ("b") of the element or its type; 0 when it has none.
        /// </summary>
        public static double GetB(this Element element)
        {
            return ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(element, "b");
        }

        /// <summary>
        /// The line along the direction through the middle of the element's geometry, as long as
        /// the geometry reaches that way.
        /// </summary>
        public static Line GetExtentLine(this Element element, XYZ direction)
        {
            List<XYZ> points = element.GetFacesAll().GetPointsOfFaceEadges().ToList();
            XYZ center = points.Aggregate(XYZ.Zero, (sum, p) => sum + p) / points.Count;
            double min = points.Min(p => (p - center).DotProduct(direction));
            double max = points.Max(p => (p - center).DotProduct(direction));
            return Line.CreateBound(center + direction * min, center + direction * max);
        }

        /// <summary>
        /// The longest edge of the element that lies across the normal.
        /// </summary>
        public static Line GetLongestEdge(this Element element, XYZ normal)
        {
            return element.GetFacesAll()
                .SelectMany(f => f.GetEdges())
                .Select(e => e.AsCurve())
                .OfType<Line>()
                .Where(l => Math.Abs(l.Direction.DotProduct(normal)) < 1.0e-6)
                .OrderByDescending(l => l.Length)
                .FirstOrDefault();
        }

        /// <summary>
        /// The normal of the element's largest planar face, turned up or towards +X, +Y.
        /// </summary>
        public static XYZ GetLargestFaceNormal(this Element element)
        {
            XYZ normal = element.GetFacesAll().OfType<PlanarFace>().OrderByDescending(f => f.Area).First().FaceNormal;
            double sign = normal.Z != 0 ? normal.Z : normal.X != 0 ? normal.X : normal.Y;
            return sign < 0 ? normal.Negate() : normal;
        }

        /// <summary>
        /// The horizontal unit vector across the direction; across a vertical direction, +X.
        /// </summary>
        public static XYZ GetHorizontalNormal(this XYZ direction)
        {
            XYZ normal = XYZ.BasisZ.CrossProduct(direction);
            return normal.IsZeroLength() ? XYZ.BasisX : normal.Normalize();
        }
    }
}
