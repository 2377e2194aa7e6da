namespace BrinoNo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// The splits of a frame's studs.
    /// </summary>
    public class StudSplitRepository
    {
    }
}
