/*
 * Stores sheet configurations as files in a per-user application-data folder and builds default
 * configurations from a Revit document. Instances come only from GetRepository, which constructs,
 * calls Init, and seeds a predefined default when no configurations exist. GetPath resolves the
 * folder on every call through GetPathToConfigs, which also renames an older folder and creates
 * the folder if it is missing. GetNewDefaultConfig fills selected views, filters, ordering and
 * layout rules from the document kept in _doc, so the document passed to GetRepository drives
 * every default it creates.
 */
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Utilities;
using BrinoNo.Revit.SmartViews.SheetConfiguration.DataModels;
using Autodesk.Revit.DB;
using Ac.Mui;
using System.IO;
using System.Linq;

namespace BrinoNo.Revit.SmartViews.SheetConfiguration
{
    public class SheetConfigRepository:GenericRepository<SheetConfigurationWorkShopManager>
    {
        private readonly Document _doc;

        /// <summary>
        /// Private, so callers must go through GetRepository, which guarantees Init and seeding
        /// run.
        /// </summary>
        private SheetConfigRepository(Document doc) : base(false)
        {
            _doc = doc;
        }

        public static SheetConfigRepository GetRepository(Document doc)
        {
            var repository = new SheetConfigRepository(doc);

            // Init runs before the emptiness check, which reads Configurations.
            repository.Init();
            repository.CheckIfAnyAvailableAndCreateDefault(doc);
            return repository;
        }
        public override string GetPath()
        {
            return GetPathToConfigs();
        }
        
        
        public static string GetPathToConfigs()
        {
            string appDataAndToolFolder = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
            var oldFolder = Path.Combine(appDataAndToolFolder, "Sheet Configurations");
            var newFolder = Path.Combine(appDataAndToolFolder, "Sheets");

            // The old folder is renamed only when the new one is absent. If both exist, the old
            // one is left in place and only the new one is used.
            if (Directory.Exists(oldFolder) && !Directory.Exists(newFolder))
            {
                Directory.Move(oldFolder, newFolder);
            }

            appDataAndToolFolder = newFolder;
            
            // If creation throws, the exception is ignored and the path is still returned, so
            // callers can receive a path to a folder that does not exist.
            try
            {
                if (!Directory.Exists(appDataAndToolFolder))
                {
                    Directory.CreateDirectory(appDataAndToolFolder);
                }
            }
            catch
            {
                
            }

            return appDataAndToolFolder;
        }

        public override SheetConfigurationWorkShopManager GetNewDefaultConfig()
        {
            SheetConfigurationWorkShopManager defaultConfigsheetConfigurationWorkShopManagers = new SheetConfigurationWorkShopManager();
            defaultConfigsheetConfigurationWorkShopManagers.ConfigurationName = Localization.GetString("DefaultConfiguration");
            defaultConfigsheetConfigurationWorkShopManagers.IsPedefinedConfig = false;
            defaultConfigsheetConfigurationWorkShopManagers.SelectedViews = new SelectedViews();
            // Each sub-object is assigned before the Init calls that run on it; calling them on an
            // unset property would throw.
            defaultConfigsheetConfigurationWorkShopManagers.SelectedViews.InitDefaultSheetViewConfigs(_doc);
            defaultConfigsheetConfigurationWorkShopManagers.SetFilterByParameters(_doc);
            defaultConfigsheetConfigurationWorkShopManagers.SetOrderByData(_doc);
            // Layout rules get default values first, then titleblock, viewport type and direction
            // values.
            defaultConfigsheetConfigurationWorkShopManagers.LayoutRules = new LayoutRules();
            defaultConfigsheetConfigurationWorkShopManagers.LayoutRules.InitNewDefaultValues(_doc);
            defaultConfigsheetConfigurationWorkShopManagers.LayoutRules.InitTitleblockValues(_doc);
            defaultConfigsheetConfigurationWorkShopManagers.LayoutRules.InitViewportTypeValues(_doc);
            defaultConfigsheetConfigurationWorkShopManagers.LayoutRules.InitLayoutDirectionValues();
            return defaultConfigsheetConfigurationWorkShopManagers;

        }
        /// <summary>
        /// Seeds exactly one default only when the repository is empty, then ReLoad so the saved
        /// file appears in Configurations.
        /// </summary>
        private void CheckIfAnyAvailableAndCreateDefault(Document doc)
        {

            if (!this.Configurations.Any())
            {
                if (!this.Configurations.Any())
                {

                    var config = GetNewDefaultConfig();
                    // This seeded configuration is flagged predefined, whereas GetNewDefaultConfig
                    // itself sets the flag to false.
                    config.IsPedefinedConfig = true;
                    config.Persist("");
                    this.ReLoad();
                }
            }
        }
    }
}
