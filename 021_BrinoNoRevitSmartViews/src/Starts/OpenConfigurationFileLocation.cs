using System.IO;
using Autodesk.Revit.UI;
using BrinoNo.CommonControls.DTO;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.SmartViews.Starts
{
    /// <summary>
    /// Lets the user choose the folder the smart views configurations are kept in: the path
    /// configuration file of the user settings folder.
    /// </summary>
    public class OpenConfigurationFileLocation : ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            var folder = AppDomainUtils.ConfigAppDomain.GetValue("PelreLiaRevitBidExtentionsDOC2.SpecialFolderForUserSpecificFiles", "");
            var file = Path.Combine(folder, FramingConfigurationPathConfigUtils.PathConfigurationFileName);
            var config = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationPathConfig), file) as ConfigurationPathConfig
                ?? new ConfigurationPathConfig { Paths = ConfigurationFileLocation.GetDefaultPaths(FramingConfigurationPathConfigUtils.GetPathSettings()) };
            return new ConfigurationFileLocation(config.Paths, () => AppDomainUtils.ApplicationData.SerializeXmlWithPath(config, file))
                .ShowDialog(Localization.GetString("cConfigurePaths"));
        }
    }
}
