namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// How the braces of a group are spaced: no wider than Spacing, at Spacing, at an angle, a
    /// count at Spacing, or a count spread over the length.
    /// </summary>
    public enum BraceGroupSpacingType
    {
        MaximalSpacing,
        FixedSpacing,
        FixedAngle,
        FixedNumber,
        FixedNumberCalculatedSpacing
    }
}
