namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    /// <summary>
    /// The framing settings of an opening kept with a frame configuration.
    /// </summary>
    public class DefaultOpeningFrameInfo : DefaultOpeningFrameInfoBase
    {
    }
}
