/*
 * Supplies the sort-mark configuration repository for a Revit category, loaded from the active
 * configurations location chosen by the document's display unit system. With caching on, one
 * repository is kept per category integer id and reused; with caching off, every call loads a
 * fresh one.
 */
namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Providers
{
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using BrinoNo.ElementExtentions;
    using BrinoNo.Common.ValueProviders.Interfaces;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
    using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
    using BrinoNo.Revit.SortMark.Core;

    public class SMConfigsRepositoryProvider : IValueProvider<Category, SMConfigRepository>
    {
        DocumentContainer _docH;
        bool _useCache;
        /// <summary>
        /// Lives as long as this provider, and nothing in this class removes entries.
        /// </summary>
        Dictionary<int, SMConfigRepository> _configRepositoriesCache = new Dictionary<int, SMConfigRepository>();

        public SMConfigsRepositoryProvider(DocumentContainer docH, bool useCache = true)
        {
            _docH = docH;
            _useCache = useCache;
        }

        public SMConfigRepository Provide(Category category)
        {
            // A cached entry that is null counts as missing, so it is reloaded and overwritten.
            if(_useCache && _configRepositoriesCache.ContainsKey(category.Id.IntegerValue) && _configRepositoriesCache[category.Id.IntegerValue] != null)
            {
                return _configRepositoriesCache[category.Id.IntegerValue];
            }
            else
            {
                var path = Core.GetActiveConfigurationsLocation(_docH.DisplayUnitSystem);
                var configRepository = new SMConfigRepository(path, category, null, false,
                    true, SmConfigType.ForType);
                if (_useCache)
                {
                    _configRepositoriesCache[category.Id.IntegerValue] = configRepository;
                }
                return configRepository;
            }
        }
    }
}
