using System.IO;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.SmartViews.Starts
{
    /// <summary>
    /// Lets the user choose the folder the dimensioning rules are kept in: the configuration
    /// location file of the dimensioning rule path configurations folder.
    /// </summary>
    public class OpenDimensionignRuleConfigurationFileLocation : ICommandStart
    {
        public Result Start(UIApplication uiApp)
        {
            var folder = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(
                Path.Combine($"{AppDomainUtils.ConfigAppDomain.GetComponentDisplayName()} User Settings", "Dimensioning Rule Path Configurations"), true);
            ConfigurationRepositoryPathUtils.CreateNewStyleConfigurationFileLocationXmlIfNotExists(folder, SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false));
            var repository = BrinoNo.CommonControls.DTO.ConfigPaths.ConstructRepository(Path.Combine(folder, ConfigurationRepositoryPathUtils.NewStyleFileName));
            var paths = repository.Load();
            return new ConfigurationFileLocation(paths.Configs, () => repository.Save(paths))
                .ShowDialog(Localization.GetString("cDimensioningRuleConfigurePaths"));
        }
    }
}
