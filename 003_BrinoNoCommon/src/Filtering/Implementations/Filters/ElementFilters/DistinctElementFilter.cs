using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Interfaces;

namespace BrinoNo.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets each element through once; Reset forgets the elements seen.
    /// </summary>
    public class DistinctElementFilter : IFilter<Element>
    {
        private readonly HashSet<string> _seen = new HashSet<string>();

        public string Name { get; set; }
        public string Guid { get; set; }

        public bool Belongs(Element item) => _seen.Add(item.UniqueId);

        public void Reset()
        {
            _seen.Clear();
        }
    }
}
