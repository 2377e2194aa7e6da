/*
 * Thin wrappers over Revit's plane factories: planes from a normal and an origin or from two
 * spanning directions, and a sketch plane added to a document from a plane.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class PlaneUtils
    {
        public static Plane NewPlane(XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        /// <summary>
        /// The plane through the origin spanned by the two directions.
        /// </summary>
        public static Plane NewPlane(XYZ xDirection, XYZ yDirection, XYZ origin)
        {
            // Revit takes the origin first, so the arguments are reordered from this method's
            // order.
            return Plane.CreateByOriginAndBasis(origin, xDirection, yDirection);
        }

        public static Plane NewPlane(Autodesk.Revit.Creation.Application create, XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        /// <summary>
        /// SketchPlane.Create adds a new element to the document, so an open transaction is needed.
        /// </summary>
        public static SketchPlane NewSketchPlane(Document document, Plane plane)
        {
            return SketchPlane.Create(document, plane);
        }
    }
}
