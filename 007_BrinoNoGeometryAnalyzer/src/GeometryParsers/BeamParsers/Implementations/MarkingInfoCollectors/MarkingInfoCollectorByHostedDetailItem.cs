namespace BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors
{
    /// <summary>
    /// Reads the marking of a member from the detail items hosted on it.
    /// </summary>
    public class MarkingInfoCollectorByHostedDetailItem
    {
    }
}
