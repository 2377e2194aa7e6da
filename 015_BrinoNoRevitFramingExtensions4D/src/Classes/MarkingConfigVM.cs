namespace BrinoNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// The CNC marking settings of frames, modules, plates, studs and details.
    /// </summary>
    public class MarkingConfigVM
    {
    }
}
