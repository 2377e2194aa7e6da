/*
 * Walks every face of every given solid in order and wraps each planar face in a FaceInfo, so a
 * solid with only curved faces adds nothing to the list.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// One FaceInfo for every planar face of the solids.
    /// </summary>
    public class SimpleFaceInfoCollectorFromSolids : IValueProvider<List<Solid>, List<FaceInfo>>
    {
        public List<FaceInfo> Provide(List<Solid> solids)
        {
            List<FaceInfo> faces = new List<FaceInfo>();

            foreach (Solid solid in solids)
            {
                foreach (Face face in solid.Faces)
                {
                    // Only planar faces qualify, because FaceInfo is built from a PlanarFace.
                    if (face is PlanarFace planarFace)
                    {
                        faces.Add(new FaceInfo(planarFace));
                    }
                }
            }

            return faces;
        }
    }
}
