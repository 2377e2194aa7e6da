/*
 * Reads an element's geometry: it builds geometry options, classifies the geometry by its first
 * object, and finds the first line that carries a reference.
 */
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class GeometryObjectUtils
    {
        public static GeometryElement GetGeometryElement(Element element, Options options, bool computeReferences, bool includeNonVisibleObjects, ViewDetailLevel detailLevel, View view)
        {
            // A caller's options object is reused and changed in place, so the caller sees the new
            // ComputeReferences and IncludeNonVisibleObjects values.
            Options geometryOptions = options ?? new Options();
            geometryOptions.ComputeReferences = computeReferences;
            geometryOptions.IncludeNonVisibleObjects = includeNonVisibleObjects;
            // A given view decides the detail level itself, so detailLevel is used only when view
            // is null.
            if (view != null)
                geometryOptions.View = view;
            else
                geometryOptions.DetailLevel = detailLevel;
            return element.get_Geometry(geometryOptions);
        }

        /// <summary>
        /// The first line of the geometry that carries a reference; null when there is none.
        /// </summary>
        public static ElementGeometryType GetElementGeometryType(Element element)
        {
            // Only the first object decides. Null or empty geometry, and any other first object
            // such as a curve, falls through to FACE.
            GeometryObject first = element.get_Geometry(new Options())?.FirstOrDefault();
            if (first is GeometryInstance) return ElementGeometryType.geGeometryInstance;
            if (first is Solid) return ElementGeometryType.Solid;
            if (first is Mesh) return ElementGeometryType.Mesh;
            return ElementGeometryType.FACE;
        }

        public static Line GetFirstLineWithreference(GeometryElement geometryElement)
        {
            // Only top-level lines are searched; lines inside a GeometryInstance are not looked
            // at.
            return geometryElement?.OfType<Line>().FirstOrDefault(l => l.Reference != null);
        }
    }
}
