namespace BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers
{
    /// <summary>
    /// The kind of host whose frame members are parsed.
    /// </summary>
    public enum HostType
    {
        Wall,
        Floor,
        Roof
    }
}
