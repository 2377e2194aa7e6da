using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.CommonControls.Services
{
    public static class ConfigurePathsUtils
    {
        /// <summary>
        /// The given folder, or when it is blank the tool's folder in the user's application data.
        /// </summary>
        public static string GetConfigurationsFolderPath(string configurationFolderPath = "")
        {
            if (!string.IsNullOrWhiteSpace(configurationFolderPath))
            {
                return configurationFolderPath;
            }
            return ApplicationData.GetApplicationDataAndToolFolder();
        }
    }
}
