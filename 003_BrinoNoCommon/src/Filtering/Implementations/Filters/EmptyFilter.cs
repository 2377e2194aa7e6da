using BrinoNo.Common.Filtering.Interfaces;
using System.Collections.Generic;

namespace BrinoNo.Common.Filtering.Implementations.Filters
{
    /// <summary>
    /// Lets every item through; used where a filter is required but nothing is to be filtered.
    /// </summary>
    public class EmptyFilter<T> : IMultiCompositionFilter<T>
    {
        public string Name { get; set; } = "Empty";
        public string Guid { get; set; } = "00000000-0000-0000-0000-000000000000";
        public List<ICompositionFilter<T>> Filters { get; set; } = new List<ICompositionFilter<T>>();

        public bool Belongs(T item)
        {
            return true;
        }

        public void Reset()
        {
        }
    }
}
