namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The frame of one layer of a frame host.
    /// </summary>
    public class TotalFrame
    {
    }
}
