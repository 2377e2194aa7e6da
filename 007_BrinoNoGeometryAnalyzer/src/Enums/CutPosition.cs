namespace BrinoNo.GeometryAnalyzer.Enums
{
    /// <summary>
    /// Bounding plane of an element that a cut lies on; Unknown (or None) when no plane
    /// matches.
    /// </summary>
    public enum CutPosition
    {
        Unknown,
        Left,
        Right,
        Bottom,
        Top,
        Back,
        Front,
        None = Unknown
    }
}
