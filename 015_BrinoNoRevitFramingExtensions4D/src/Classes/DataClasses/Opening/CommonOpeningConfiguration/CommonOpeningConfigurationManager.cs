namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration
{
    public static class CommonOpeningConfigurationManager
    {
        /// <summary>
        /// Openings are framed by the configurations they share across frames.
        /// </summary>
        public static bool EnableCommonOpeningConfigurations;
    }
}
