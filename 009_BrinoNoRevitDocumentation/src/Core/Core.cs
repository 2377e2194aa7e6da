using System.IO;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Properties;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Utilities.AppDomainUtils;
using Ac.Mui;

namespace BrinoNo.Revit.Documentation.Core
{
    /// <summary>
    /// Runs one ICommandStart of the documentation tools under licence protection, after setting
    /// culture, language and the settings folders; the tools it starts are pointed at their own
    /// folder under the configurations root.
    /// </summary>
    public class Core : FramingSettingsPathsInjector
    {
        private readonly ICommandStart _command;

        internal Core(UIApplication uiApp, ICommandStart command)
        {
            UIApp = uiApp;
            _command = command;
        }

        public Result Result { get; private set; } = Result.Failed;

        public UIApplication UIApp { get; private set; }

        public void Start()
        {
            LicencingManager.LaunchProtectedTool(StartWithProtection);
        }

        public void StartWithProtection()
        {
            Result = Result.Failed;

            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Localization.Language = CurrentPackage.InstalledPackage.Language;
            Ac.Mui.Utils.Culture.SetEnglishDecimalNumberFormat();
            ConfigAppDomain.InitAppDomain(Localization.Language, Resources.ApplicationData_ProductDOC2, Resources.ApplicationData_SubProductDOC2,
                Resources.EHelpUrl, CurrentComponent.Component.DisplayName);
            ConfigAppDomain.SetComponentName(CurrentComponent.Component.Definition.Name);
            ConfigAppDomain.SetValue("ApplicationData_SubProductDOC2_HACK", null);
            LoadOrCreateConfigurationsFileLocation();

            Result = _command.Start(UIApp);
        }

        /// <summary>
        /// Makes the user settings folder of the documentation tools, where the file choosing the
        /// configurations folder is kept, and publishes the chosen folder as the configurations
        /// root.
        /// </summary>
        public static void LoadOrCreateConfigurationsFileLocation()
        {
            var userSettings = ApplicationData.GetApplicationDataAndToolFolder($"{ConfigAppDomain.GetComponentDisplayName()} User Settings", true);
            ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsDOC2.SpecialFolderForUserSpecificFiles", userSettings);
            ConfigAppDomain.SetValue("ApplicationData_ConfigsRootPath", FramingConfigurationPathConfigUtils.GetPathSettings());
        }

        public void SetSmartSheetsToolSettingsPath() => SetToolSettingsPath("SmartSheets");

        public void SetCltToolSettings() => SetToolSettingsPath(string.Empty);

        public void SetSortMarkToolSettingsPath() => SetToolSettingsPath("SortMark");

        public void SetSmartAssembliesToolSettingsPath() => SetToolSettingsPath("SmartAssemblies");

        public void SetSmartDimensionsToolSettingsPath() => SetToolSettingsPath("SmartDimensions");

        /// <summary>
        /// The tool's settings are read from and written to its folder under the configurations
        /// root, whatever product the tool names when it starts, and it knows it runs in the
        /// documentation tools.
        /// </summary>
        private static void SetToolSettingsPath(string toolFolder)
        {
            ConfigAppDomain.SetValue("ApplicationData_SubProductDOC2_HACK", Path.Combine(ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", string.Empty), toolFolder));
            ConfigAppDomain.SetValue("ApplicationData_SubProductDOC2CLT", Resources.ApplicationData_SubProductDOC2);
        }
    }
}
