using System;
using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Interfaces;

namespace BrinoNo.Common.Filtering.Implementations.Filters.ElementFilters
{
    /// <summary>
    /// Lets through the elements the predicate accepts.
    /// </summary>
    public class ElementPredicateFilter : IFilter<Element>
    {
        private readonly Func<Element, bool> _predicate;

        public ElementPredicateFilter(Func<Element, bool> predicate)
        {
            _predicate = predicate;
        }

        public string Name { get; set; }
        public string Guid { get; set; }

        public bool Belongs(Element item) => _predicate(item);

        public void Reset()
        {
        }
    }
}
