namespace BrinoNo.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The role of a framing member in a frame.
    /// </summary>
    public enum StudType
    {
        INVALID,
        VerticalStud,
        WallEndStud,
        KingStud,
        TrimmerStud,
        TopTrimmerStud,
        BottomTrimmerStud,
        TopCrippleStud,
        BottomCripleStud,
        SillStud,
        HeaderStud,
        TopSupportHeaderStud,
        TopStud,
        BottomStud,
        TopCover,
        BottomPad,
        NoggingStud,
        VerticalNoggingStud,
        BracingStud,
        HorizontalAdditional
    }
}
