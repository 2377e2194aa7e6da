using System.IO;
using BrinoNo.CommonControls.DTO;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Where the framing tools keep their configurations: the folder chosen in the path
    /// configuration file, else the tool's application data folder.
    /// </summary>
    public static class FramingConfigurationPathConfigUtils
    {
        public const string PathConfigurationFileName = "PathConfiguration.xml";

        /// <summary>
        /// The folder chosen in the path configuration file of the user settings folder.
        /// </summary>
        public static string GetPathSettings()
        {
            var userSettingsFolder = ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsDOC2.SpecialFolderForUserSpecificFiles", "");
            var config = string.IsNullOrEmpty(userSettingsFolder)
                ? null
                : ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationPathConfig), Path.Combine(userSettingsFolder, PathConfigurationFileName)) as ConfigurationPathConfig;

            return config?.GetPath() ?? ApplicationData.GetApplicationDataAndToolFolder();
        }

        /// <summary>
        /// The path configuration file of the tool's application data folder, where the tools
        /// kept it before the user settings folder; an empty one when there is none.
        /// </summary>
        public static ConfigurationPathConfig GetPathSettingsOld()
        {
            return ApplicationData.DeserializeXml(typeof(ConfigurationPathConfig), PathConfigurationFileName, true) as ConfigurationPathConfig
                ?? new ConfigurationPathConfig();
        }
    }
}
