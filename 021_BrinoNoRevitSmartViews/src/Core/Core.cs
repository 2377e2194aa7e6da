/*
 * Shared start-up path for each command shown here. A command builds Core with the UI application
 * and an ICommandStart, calls Start, then reads Result. Start hands StartWithProtection to the
 * licensing manager, so setup runs only if that callback is invoked. The setup resets culture,
 * writes global and app-domain values for settings folders, the dimensioning-rule path and the
 * library path, prepares smart tags and finally runs the command start. Because most of this state
 * is static, the order of the steps matters.
 */
using System;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using System.Windows;

using System.Linq;
using Ac.AppApi;
using Ac.Mui;
using BrinoNo.CommonControls.DTO;
using BrinoNo.Revit.Extentions.Common.Culture;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using BrinoNo.Revit.FramingExtensions4D.Classes.StartUp;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using BrinoNo.Revit.SmartViews.Properties;
using BrinoNo.Revit.SmartTags;
using BrinoNo.Repository.Repositories.Interfaces;
using BrinoNo.Revit.FramingDimensioning.DataAccess.Repositories;
using BrinoNo.Revit.WPFStyles;
using BrinoNo.Utilities;
using BrinoNo.Wpf.UI;

namespace BrinoNo.Revit.SmartViews.Core
{
    /// <summary>
    /// Result starts as Failed and is only overwritten in StartProtected, so a run the licensing
    /// manager never launches reports Failed to Revit.
    /// </summary>
    public class Core
    {
        ICommandStart _command;
        internal Core(UIApplication uiApp, ICommandStart command)
        {
            UIApp = uiApp;
            _command = command;
        }

        public Result Result { get; private set; } = Result.Failed;
        public UIApplication UIApp { get; private set; }

        public void Start()
        {
            // StartWithProtection is passed as a callback, and whether and when it runs is decided
            // by LicencingManager.
            LicencingManager.LaunchProtectedTool(StartWithProtection);
        }

        public void StartWithProtection()
        {
            StartProtected();
        }

        private void StartProtected()
        {
            Result = Result.Failed;

            var fiWpf = new BrinoNo.Wpf.UI.WpfStylesHack();
            var revitWpfHack = new BrinoNo.Revit.WPFStyles.WpfStylesHack();

            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Localization.Language = CurrentPackage.InstalledPackage.Language;
            var assemblyLanguage = CurrentPackage.InstalledPackage.Language;
            BrinoNo.Revit.Extentions.Common.Culture.CultureUtils.SetUiCulture(assemblyLanguage);

            GLOBAL_PARAMETERS.IsWallPlus = false;
            // An open document is required, because ActiveUIDocument is dereferenced here and
            // again for the library lookup.
            GLOBAL_SETTINGS.DocumentStatic = UIApp.ActiveUIDocument.Document;
            GLOBAL_STATE.CommonSettingFolderName = "SmartViews";
            AppDomainUtils.ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsDOC2.SpecialFolderForUserSpecificFiles", string.Empty);
            CacheManager.Clear();

            AppDomainUtils.ConfigAppDomain.InitAppDomain(
                Localization.Language,
                Resources.ApplicationData_ProductDOC2,
                Resources.ApplicationData_SubProductDOC2,
                "",
                ""
                );

            string appdata = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            string productDoc2 = Resources.ApplicationData_ProductDOC2;
            string subProductDoc2 = Resources.ApplicationData_SubProductDOC2;
            // This is the default product settings root under the roaming application data folder.
            // It is reused below as the base of the fallback dimensioning-rule path.
            string productDoc2Path = System.IO.Path.Combine(appdata, productDoc2, subProductDoc2);
            AppDomainUtils.ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsDOC2.ComponentDisplayName", subProductDoc2);
            var oldFolderName = $"{AppDomainUtils.ConfigAppDomain.GetComponentDisplayName()} 2015 User Settings";
            var newFolderName = $"{AppDomainUtils.ConfigAppDomain.GetComponentDisplayName()} User Settings";
            var newSettigProdPath =
                   AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(newFolderName, false);
            var oldSettigProdPath =
                AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(oldFolderName, false);
            // One-time migration: the old "... 2015 User Settings" folder is moved to the new name
            // only when the new folder does not exist yet. Otherwise the new folder is looked up
            // again with the flag set to true.
            if (System.IO.Directory.Exists(oldSettigProdPath) && !System.IO.Directory.Exists(newSettigProdPath))
            {
                InputOutputUtilities.MoveDirectory(oldSettigProdPath, newSettigProdPath);
            }
            else
            {
                AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(newFolderName, true);
            }
            

            var smartDimensioningConfigurationPart = System.IO.Path.Combine(newFolderName, "Dimensioning Rule Path Configurations");
            AppDomainUtils.ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsDOC2.SpecialFolderForUserSpecificFiles", newSettigProdPath);
            ConfigurationRepositoryPathUtils.CreateNewStyleConfigurationFileLocationXmlIfNotExists(newSettigProdPath, productDoc2Path);
            var configPathsString = FramingConfigurationPathConfigUtils.GetPathSettings();
            AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_ConfigsRootPath", configPathsString);
            AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_SubProductDOC2_HACK", configPathsString);
            AppDomainUtils.ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsDOC2.SpecialFolderForUserSpecificFiles.Window", System.IO.Path.Combine(configPathsString, "Tool Settings"));
            var userConfigFileName = "PathConfiguration.xml";

            var specialFolderForUserSpecificFiles = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(smartDimensioningConfigurationPart, true);
            // The key is cleared first, so if no user folder is found the rule path stays empty
            // rather than keeping a value from an earlier run.
            AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_ConfigsSmartViewsDimensioningRulePath", "");
            // This must be set before the fallback path and the rename helper, because both append
            // this folder name.
            GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME = "Dimensions";
            
            if (!string.IsNullOrWhiteSpace(specialFolderForUserSpecificFiles))
            {
                var fileForDimensioningRulePath = System.IO.Path.Combine(specialFolderForUserSpecificFiles, userConfigFileName);
                // A saved choice in PathConfiguration.xml takes priority. If deserializing it as
                // ConfigurationPathConfig gives null, the default root plus "Dimensions" is used
                // instead.
                var config = AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationPathConfig), fileForDimensioningRulePath) as ConfigurationPathConfig;
                if (config != null)
                {
                    productDoc2Path = config.GetPath();
                }
                else
                {
                    productDoc2Path = System.IO.Path.Combine(productDoc2Path, GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);
                }
                productDoc2Path = ConfigurationRepositoryPathUtils.CreateNewStyleConfigurationFileLocationXmlIfNotExists(specialFolderForUserSpecificFiles, productDoc2Path);
                // An old "\Smart Dimensions" folder is migrated to the new name before the path is
                // published under the app-domain key.
                productDoc2Path = RenameSmartDimensionsFolderIfNeeded(productDoc2Path, specialFolderForUserSpecificFiles);
                AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_ConfigsSmartViewsDimensioningRulePath", productDoc2Path);
            }
            FramingStartupUtils.InitalizeLibraryTypeByMetricImperial(UIApp.ActiveUIDocument.Document);
            string localLibraryPath = LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation);
            var assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // The library path is three levels up from the assembly file, then Library\SmartViews.
            // For example, X\A\B\C\plugin.dll gives X\A\Library\SmartViews.
            var libraryPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(assemblyLocation))), "Library", "SmartViews");
            localLibraryPath = LibraryUtilities.GetLibraryLocation(UIApp.ActiveUIDocument.Document.DisplayUnitSystem, libraryPath);
            AppDomainUtils.ConfigAppDomain.SetValue("PelreLiaRevitBidExtentionsDOC2.LibraryPathFull", localLibraryPath);
            // Smart tags are prepared and the command start runs only after every path above is
            // set, and the start's return value becomes Core's Result.
            SmartTagsInitializer.PrepareSmartTags(UIApp);
            Result = _command.Start(UIApp);

        }

        /// <summary>
        /// Moves a root ending in "\Smart Dimensions" to a sibling folder named by
        /// SDIM_CONFS_FOLDER_NAME and records the new path in PathConfigurationNew.xml, while any
        /// other root is returned as given. For example, "C:\Cfg\Smart Dimensions" becomes
        /// "C:\Cfg\Dimensions" after a successful move.
        /// </summary>
        private static string RenameSmartDimensionsFolderIfNeeded(string rootPath, string userSpecificSettingsFullPath)
        {
            if (rootPath.EndsWith("\\Smart Dimensions"))
            {
                userSpecificSettingsFullPath = System.IO.Path.Combine(userSpecificSettingsFullPath, "PathConfigurationNew.xml");
                var src = rootPath;
                var dest = rootPath.Substring(0, rootPath.Length - "\\Smart Dimensions".Length);
                dest = System.IO.Path.Combine(dest, GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);
                // Any exception from the move or the repository is swallowed, and the method
                // returns whatever rootPath holds at that point, which is already the new path if
                // the move succeeded.
                try
                {
                    var success = InputOutputUtilities.MoveDirectory(src, dest);
                    // Only after a successful move does the returned path change and the selected
                    // entry in the path repository get updated and saved.
                    if (success)
                    {
                        rootPath = dest;
                        var repolocator = ConfigPaths.ConstructRepository(userSpecificSettingsFullPath);
                        var confpaths = repolocator.Load();
                        var selected = confpaths.Configs.FirstOrDefault(x => x.IsSelected);
                        selected.PathText = rootPath;
                        repolocator.Save(confpaths);
                    }

                }
                catch
                {
                    // ignored
                }
            }
            return rootPath;
        }

        
    }
}
