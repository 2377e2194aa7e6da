using Autodesk.Revit.DB;
using BrinoNo.Geometry.Extensions;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations
{
    /// <summary>
    /// Bounds the faces' corner points, moved by the transform, with planes along the frame vectors.
    /// Null when there are no faces.
    /// </summary>
    public class BoundingPlanesParser : IBoundingPlanesParser
    {
        public BoundingPlanes Parse(FrameVectorBase pv, List<FaceInfo> faces, Transform transform)
        {
            if (faces == null || faces.Count == 0)
            {
                return null;
            }

            Transform t = transform ?? Transform.Identity;
            List<XYZ> points = faces.SelectMany(f => f.EdgesAll.GetPoints())
                                    .Select(t.OfPoint)
                                    .ToList();

            return BoundingPlanes.Create(points, pv);
        }
    }
}
