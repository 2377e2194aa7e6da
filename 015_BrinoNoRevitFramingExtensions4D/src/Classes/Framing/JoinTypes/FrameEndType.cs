namespace BrinoNo.Revit.FramingExtensions4D.FramingJoins
{
    /// <summary>
    /// The fixed layouts of a frame end from before custom joins, and the custom join. A name
    /// reads as groups of members: "2Y" two upright studs, "1X" one turned stud; letters after a
    /// group say where it stands (see FrameEndTypeUtils); "Metal" marks the steel tool's layouts.
    /// </summary>
    public enum FrameEndType
    {
        _CustomJoin,
        _1YSD0X,
        _2YSD1XEA,
        _3YSD0X,
        _3YSDD0X,
        _4YSDD0X,
        _2YS0YMetal,
        _2YS1YEMetal,
        _1Y1YEMetal,
        _1Y1YECMetal
    }
}
