namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The kind of host a framing tool works on.
    /// </summary>
    public enum FrameHostType
    {
        Undefined,
        WallFrame,
        FloorFrame,
        LocalElements
    }
}
