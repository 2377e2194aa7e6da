using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class FaceExtensions
    {
        /// <summary>
        /// The edges of all the face's loops.
        /// </summary>
        /// <summary>
        /// The end points of all the faces' edges.
        /// </summary>
        public static IEnumerable<XYZ> GetPointsOfFaceEadges(this IEnumerable<Face> faces)
        {
            return faces.SelectMany(GetEdges).SelectMany(e => new[] { e.AsCurve().GetEndPoint(0), e.AsCurve().GetEndPoint(1) });
        }

        public static Plane GetPlane(this PlanarFace face)
        {
            return Plane.CreateByNormalAndOrigin(face.FaceNormal, face.Origin);
        }

        public static List<Edge> GetEdges(this Face face)
        {
            var edges = new List<Edge>();
            foreach (EdgeArray loop in face.EdgeLoops)
                edges.AddRange(loop.Cast<Edge>());
            return edges;
        }
    }
}
