using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Finds the bounding planes of faces along the given frame vectors.
    /// </summary>
    public interface IBoundingPlanesParser
    {
        BoundingPlanes Parse(FrameVectorBase pv, List<FaceInfo> faces, Transform transform);
    }
}
