namespace BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors
{
    /// <summary>
    /// Finds the members a parsed member is connected to.
    /// </summary>
    public interface IConnectedParsedBeamsCollector
    {
    }

    /// <summary>
    /// Finds the members that cut into a parsed member.
    /// </summary>
    public interface IIntersectingBeamsCollector
    {
    }

    /// <summary>
    /// Parses a member as its bounding planes only.
    /// </summary>
    public class BeamParserOnlyBoundigPlanesProvider
    {
    }

    /// <summary>
    /// Connected members: those whose location curve ends on the member and whose bounding planes
    /// touch it.
    /// </summary>
    public class ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes : IConnectedParsedBeamsCollector
    {
    }

    /// <summary>
    /// Connected members: those whose location lines cross the member's at its ends.
    /// </summary>
    public class ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEnds : IConnectedParsedBeamsCollector
    {
    }

    public class IntersectingBeamsCollectorByBoundingPlanesV1 : IIntersectingBeamsCollector
    {
    }

    public class IntersectingBeamsCollectorByBoundingPlanesV2 : IIntersectingBeamsCollector
    {
    }
}
