namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails
{
    /// <summary>
    /// The smart-details settings whose pages the detail tabs show.
    /// </summary>
    public class SmartDetailsConfiguration
    {
    }
}
