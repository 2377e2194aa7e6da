using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class PlaneUtils
    {
        public static Plane NewPlane(XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        public static Plane NewPlane(Autodesk.Revit.Creation.Application create, XYZ normal, XYZ origin)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        public static Plane NewPlane(XYZ basisX, XYZ basisY, XYZ origin)
        {
            return Plane.CreateByOriginAndBasis(origin, basisX, basisY);
        }

        public static SketchPlane NewSketchPlane(Document document, Plane plane)
        {
            return SketchPlane.Create(document, plane);
        }
    }
}
