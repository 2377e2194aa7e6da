using System.Collections.Generic;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;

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
