namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// The dimensioning settings of smart assembly views.
    /// </summary>
    public class SmartAssembliesSettingsVM
    {
    }
}
