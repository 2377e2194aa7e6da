namespace BrinoNo.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    /// <summary>
    /// Frame settings that override the tool settings for one run.
    /// </summary>
    public class OverrideFrameSettingsData
    {
    }
}
