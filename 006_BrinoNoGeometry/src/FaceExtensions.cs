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
        public static List<Edge> GetEdges(this Face face)
        {
            var edges = new List<Edge>();
            foreach (EdgeArray loop in face.EdgeLoops)
                edges.AddRange(loop.Cast<Edge>());
            return edges;
        }
    }
}
