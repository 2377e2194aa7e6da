namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    /// <summary>
    /// Where braces are put across the frame's depth; ToCenterSided puts the first on the
    /// external side and the rest on the internal.
    /// </summary>
    public enum BraceAddPossiton
    {
        ToCenter,
        ToExternalSide,
        ToInternalSide,
        ToCenterSided
    }

    /// <summary>
    /// How a corner brace is laid at a frame's corner.
    /// </summary>
    public enum CornerBracePlacementType
    {
        FromBottom,
        FromTop
    }
}
