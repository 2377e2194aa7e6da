using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.ValueObjects;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// An element read for machining: its frame vectors PV, its bounding planes BP as it stands and
    /// BPInitial before later changes.
    /// </summary>
    public interface IParsedElement
    {
        Element E { get; }
        Document Doc { get; }
        FrameVectorBase PV { get; }
        BoundingPlanes BP { get; }
        BoundingPlanes BPInitial { get; }
    }
}
