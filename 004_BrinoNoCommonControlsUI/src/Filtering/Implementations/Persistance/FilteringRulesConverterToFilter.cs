using System.Collections.Generic;
using System.Linq;
using BrinoNo.Common.Filtering.Implementations;
using BrinoNo.Common.Filtering.Interfaces;

namespace BrinoNo.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Turns stored filter lines into one filter that an item passes when it meets every line. A
    /// line whose filter or comparison is not offered is left out.
    /// </summary>
    public static class FilteringRulesConverterToFilter<T, TSource>
    {
        public static IFilter<T> ConstructFilter(List<FilteringRule> rules, List<IFilterBy<T, TSource, object>> filters)
        {
            var result = new CompositeElementAndFilter<T>();
            foreach (FilteringRule rule in rules ?? new List<FilteringRule>())
            {
                IFilterBy<T, TSource, object> filterBy = filters?.FirstOrDefault(f => f.Guid == rule.FilterByGuid);
                ICriteriaComparer<T, TSource, object> comparer = filterBy?.Criterias?.FirstOrDefault(c => c.Guid == rule.CriteriaGuid);
                if (comparer != null)
                {
                    result.Filters.Add(new RuleFilter(filterBy, comparer, rule.Criteria));
                }
            }
            return result;
        }

        private class RuleFilter : IFilter<T>
        {
            private readonly IFilterBy<T, TSource, object> _filterBy;
            private readonly ICriteriaComparer<T, TSource, object> _comparer;
            private readonly object _criteria;

            public RuleFilter(IFilterBy<T, TSource, object> filterBy, ICriteriaComparer<T, TSource, object> comparer, string criteria)
            {
                _filterBy = filterBy;
                _comparer = comparer;
                _criteria = filterBy.CriteriaValueConverterToApi != null ? filterBy.CriteriaValueConverterToApi.Convert(criteria) : criteria;
            }

            public string Name { get; set; }
            public string Guid { get; set; }

            public bool Belongs(T item) => _comparer.MeetsCriteria(item, _filterBy.ValueProvider, _criteria);

            public void Reset()
            {
            }
        }
    }
}
