using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The dimensioning configurations of a folder, read once in a run of a tool.
    /// </summary>
    public static class SmartAssembliesCache
    {
        private const string KeyPrefix = "DimensioningConfigs:";
        private static readonly HashSet<string> _keys = new HashSet<string>();

        public static List<ElementMeasureRule> GetDimensioningConfigs(string path)
        {
            _keys.Add(KeyPrefix + path);
            return CacheManager.Get(KeyPrefix + path, () => new ConfigurationFileRepository<ElementMeasureRule>(path).Get());
        }

        /// <summary>
        /// The smart assembly dimensioning settings kept in the folder of dimensioning
        /// configurations.
        /// </summary>
        public static List<SmartAssembliesSettingsVM> GetAllDimensioningConfigsFull(Document doc)
        {
            var path = GetDimensioningConfigsPath();
            _keys.Add(KeyPrefix + "Full:" + path);
            return CacheManager.Get(KeyPrefix + "Full:" + path, () => !Directory.Exists(path) ? new List<SmartAssembliesSettingsVM>()
                : Directory.GetFiles(path, "*.xml").Select(x => ApplicationData.DeserializeXmlFromPath(typeof(SmartAssembliesSettingsVM), x, true) as SmartAssembliesSettingsVM)
                    .Where(x => x != null).ToList());
        }

        /// <summary>
        /// The folder of the dimensioning configurations of the unit system in use.
        /// </summary>
        public static string GetDimensioningConfigsPath()
        {
            return Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(), GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME, GLOBAL_PARAMETERS.CONF_PREFIX);
        }

        public static void RefreshDimensioningConfigsCache()
        {
            foreach (var key in _keys)
            {
                CacheManager.Remove(key);
            }
            _keys.Clear();
        }
    }
}
