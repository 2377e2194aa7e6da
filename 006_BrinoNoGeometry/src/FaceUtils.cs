using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class FaceUtils
    {
        /// <summary>
        /// The direction the instance's front faces.
        /// </summary>
        public static XYZ GetFacingOrientation(FamilyInstance instance)
        {
            return instance.FacingOrientation;
        }

        /// <summary>
        /// Of the element's planar faces across the direction that look towards the reference
        /// point, the one nearest the point; point is moved onto it.
        /// </summary>
        public static Face GetFaceNearest2Point(Element element, ref XYZ point, XYZ referencePoint, XYZ direction)
        {
            XYZ target = point;
            PlanarFace face = IntersectionUtils.GetSolids(element.get_Geometry(new Options { ComputeReferences = true }))
                .SelectMany(s => s.Faces.OfType<PlanarFace>())
                .Where(f => f.FaceNormal.IsParallel(direction) && f.FaceNormal.DotProduct(referencePoint - f.Origin) > 0)
                .OrderBy(f => ProjectionUtils.PointProjectionOnPlane(Plane.CreateByNormalAndOrigin(f.FaceNormal, f.Origin), target).DistanceTo(target))
                .FirstOrDefault();
            if (face != null)
            {
                point = ProjectionUtils.PointProjectionOnPlane(Plane.CreateByNormalAndOrigin(face.FaceNormal, face.Origin), target);
            }
            return face;
        }
    }
}
