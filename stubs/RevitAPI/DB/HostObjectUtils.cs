// Stand-in for Revit's Autodesk.Revit.DB.HostObjectUtils: the side, top and bottom faces of a host's geometry.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class HostObjectUtils
    {
        public static IList<Reference> GetSideFaces(HostObject hostObject, ShellLayerType shellLayerType)
        {
            if (!(hostObject is Wall wall)) throw new Autodesk.Revit.Exceptions.ArgumentException("The host object is not a wall.", nameof(hostObject));
            XYZ side = shellLayerType == ShellLayerType.Exterior ? wall.Orientation : wall.Orientation.Negate();
            return FacesWhere(hostObject, f => f.FaceNormal.IsAlmostEqualTo(side, 1.0e-6));
        }

        public static IList<Reference> GetTopFaces(HostObject hostObject) =>
            FacesWhere(hostObject, f => f.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ, 1.0e-6));

        public static IList<Reference> GetBottomFaces(HostObject hostObject) =>
            FacesWhere(hostObject, f => f.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ.Negate(), 1.0e-6));

        /// <summary>
        /// Only planar faces pointing exactly along the wanted direction count, so curved wall
        /// sides and sloped roof tops are left out, whereas Revit returns them.
        /// </summary>
        private static IList<Reference> FacesWhere(HostObject hostObject, System.Func<PlanarFace, bool> test) =>
            hostObject.BuildGeometry(new Options { ComputeReferences = true })
                .OfType<Solid>()
                .SelectMany(s => s.Faces.Cast<Face>())
                .OfType<PlanarFace>()
                .Where(test)
                .Select(f => f.Reference)
                .ToList();
    }
}
