using BrinoNo.CommonControls;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FramingConfigurationPathConfigUtils
    {
        /// <summary>
        /// The chosen folder of the framing configuration files; the tool's application data
        /// folder until another is chosen.
        /// </summary>
        public static string GetPathSettings()
        {
            string local = ApplicationData.GetApplicationDataAndToolFolder();
            return ConfigurationPathConfig.GetSettings(true, local, false).GetPath() ?? local;
        }
    }
}
