/*
 * Stores SmartViewsWorkShopmanager configurations through GenericRepository in a folder under the
 * user's application-data tool folder. GetRepository is the only way to build one: it constructs
 * the repository, runs Init, then guarantees at least one configuration by persisting a predefined
 * default and reloading. GetPathToConfigs also moves an older folder layout into the current one
 * before returning the path. GetDefaultSmartViewsWorkShopmanager builds a repository in this way
 * and returns its default configuration.
 */
using System.IO;
using System.Linq;
using System.Windows;
using BrinoNo.Repository.Common;
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.SmartViews.Mark.SmartViewsSetup.Configuration;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using Ac.Gui.Forms;
using Ac.Mui;

namespace BrinoNo.Revit.SmartViews.Mark
{
    public class SmartViewsSetupRepository:GenericRepository<SmartViewsWorkShopmanager>
    {
        private readonly Document _doc;

        public static SmartViewsWorkShopmanager GetDefaultSmartViewsWorkShopmanager(Document doc)
        {
            return GetRepository(doc).GetDefaultConfiggg();
        }
        
        /// <summary>
        /// Private, so callers go through GetRepository, which performs the required Init and
        /// default-config check.
        /// </summary>
        private SmartViewsSetupRepository(Document doc) : base(false)
        {
            _doc = doc;
        }

        /// <summary>
        /// Init runs before CheckIfAnyAvailable because that check inspects Configurations.
        /// </summary>
        public static SmartViewsSetupRepository GetRepository(Document doc)
        {
            var repository= new SmartViewsSetupRepository(doc);
            repository.Init();

            repository.CheckIfAnyAvailable(doc);

            return repository;
        }

        public override string GetPath()
        {
            return GetPathToConfigs();
        }

        #region Path

        public static string GetPathToConfigs()
        {
            var oldFolder = Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "View Configurations");
            var newFolder = Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "Views", "View Configurations");
            // Migrates only when the old folder exists and the new one does not, e.g. "...\View
            // Configurations" becomes "...\Views\View Configurations"; the parent "Views" is
            // created first because Directory.Move needs it, and errors here are not caught.
            if (Directory.Exists(oldFolder)&& Directory.Exists(newFolder) == false)
            {
                Directory.CreateDirectory(Path.Combine(AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(), "Views"));
                Directory.Move(oldFolder, newFolder);
            }

            var path = newFolder;
                // Creation errors are discarded, so the path is returned even if the folder could
                // not be made.
                try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {
 
            }

            return path;
           
        }

        #endregion

        #region Private methods

        private void CheckIfAnyAvailable(Document doc)
        {
            if (Configurations.Any())
            {
                return;
            }

            if (Configurations.Any()) return;
            // The fixed GUID and IsPedefinedConfig mark this as the predefined default; its
            // settings come from SmartViewConfig.GetConfig for the given document.
            var defaultConfig = new SmartViewsWorkShopmanager()
            {
                ConfigurationName = Localization.GetString("DefaultConfiguration"),
                GUID = "CD334AC6-6967-43B7-B28C-C316ED0851D5",
                IsPedefinedConfig = true,
                SmartViewsConfig = SmartViewConfig.GetConfig(doc)
            };

            defaultConfig.Persist("");

            // Reloads so that Configurations includes the default just written to disk.
            ReLoad();


        }

        #endregion
    }
}
