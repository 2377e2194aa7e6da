/*
 * Filters a list of deserialized configurations into a new list that keeps the input order, and
 * turns a null list into an empty one.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Repository.Common;
using BrinoNo.Repository.Configuration.Interfaces;

using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    /// <summary>
    /// Leaves out the sets that cannot be shown or chosen: no item, no GUID or no name.
    /// </summary>
    public class GenericEmptyConfigsChecker<T> : IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>>
        where T : IConfiguration
    {
        public List<DeserializedObjectFromFile<T>> Provide(List<DeserializedObjectFromFile<T>> configs)
        {
            if (configs == null)
            {
                // Callers can always enumerate the result.
                return new List<DeserializedObjectFromFile<T>>();
            }
            // Each entry and its Item are checked before their members are read, and a GUID of
            // only spaces counts as blank.
            return configs.Where(x => x != null && x.Item != null
                    && !string.IsNullOrWhiteSpace(x.Item.GUID)
                    && !string.IsNullOrWhiteSpace(x.Item.ConfigurationName))
                .ToList();
        }
    }
}
