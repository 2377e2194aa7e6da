using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Common.Filtering.Implementations.FiltersBy;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.Filtering.Model;

namespace BrinoNo.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Stored filter lines bound to the filters they name. The lines are joined in order, each by
    /// the operation of the line before it; a line whose filter or comparer is not offered, or the
    /// "no filter" entry, is left out, and no line at all lets every element through.
    /// </summary>
    public class TypesFilterInstance
    {
        private readonly List<PersistedFilter> _filters;
        private readonly List<IFilterBy<Element, Parameter, object>> _availableFilters;

        public TypesFilterInstance(List<PersistedFilter> filters, List<IFilterBy<Element, Parameter, object>> availableFilters)
        {
            _filters = filters ?? new List<PersistedFilter>();
            _availableFilters = availableFilters ?? new List<IFilterBy<Element, Parameter, object>>();
        }

        public bool AllowElement(Element element)
        {
            bool? allowed = null;
            var joinOperation = FilterBooleanOperation.And;

            foreach (var filter in _filters)
            {
                var filterBy = _availableFilters.FirstOrDefault(x => x.Guid == filter.FilterByGuid);
                var comparer = filterBy?.Criterias?.FirstOrDefault(x => x.Guid == filter.CriteriaGuid);
                if (comparer == null || filterBy.Guid == EmptyFilterBy<Element, Parameter>.EmptyFilterByGuid)
                    continue;

                object criteria = filterBy.CriteriaValueConverterToApi != null
                    ? filterBy.CriteriaValueConverterToApi.Convert(filter.Criteria, false)
                    : filter.Criteria;
                bool meets = comparer.MeetsCriteria(element, filterBy.ValueProvider, criteria);

                allowed = allowed == null ? meets
                    : joinOperation == FilterBooleanOperation.And ? allowed.Value && meets : allowed.Value || meets;
                joinOperation = filter.NextFilterJoinOperation;
            }

            return allowed ?? true;
        }
    }
}
