namespace BrinoNo.Revit.FramingExtensions4D.Frame
{
    /// <summary>
    /// A side of a frame or of a join: the frame's left or right end, its centre, both sides, or a
    /// side found from the connected frame.
    /// </summary>
    public enum FrameSide
    {
        Undefined,
        Left,
        Right,
        Center,
        Sided,
        Automatic,
        ExternalAutomatic,
        AutomaticSideAndExternalHorizontalCenter
    }
}
