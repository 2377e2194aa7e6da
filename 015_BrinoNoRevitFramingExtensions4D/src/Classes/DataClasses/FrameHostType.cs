namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The kind of host a framing tool works on; walls are the default host.
    /// </summary>
    public enum FrameHostType
    {
        Undefined = -1,
        WallFrame = 0,
        FloorFrame,
        LocalElements
    }
}
