using BrinoNo.Common.Filtering.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Common.Filtering.Implementations
{
    /// <summary>
    /// An item belongs when it belongs to every child filter; with no child filters every item
    /// belongs.
    /// </summary>
    public class CompositeElementAndFilter<T> : ICompositionFilter<T>
    {
        public string Name { get; set; } = "And";
        public string Guid { get; set; } = System.Guid.NewGuid().ToString();
        public List<IFilter<T>> Filters { get; set; } = new List<IFilter<T>>();

        public bool Belongs(T item)
        {
            return Filters == null || Filters.Where(x => x != null).All(x => x.Belongs(item));
        }

        public void Reset()
        {
            Filters?.ForEach(x => x?.Reset());
        }
    }
}
