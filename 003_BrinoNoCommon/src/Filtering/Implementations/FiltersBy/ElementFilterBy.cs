using System.Collections.Generic;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueChecking.Interfaces;
using BrinoNo.Common.ValueConverter.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.Filtering.Implementations.FiltersBy
{
    /// <summary>
    /// One filterable parameter of an element, as a filter line offers it: the name shown in the
    /// list, how the value is read, the comparers that apply and how typed criteria are checked and
    /// converted. ToString gives the name, so a combo box shows it without a DisplayMember.
    /// </summary>
    public class ElementFilterBy<TElement, TParameter> : IFilterBy<TElement, TParameter, object>
    {
        public string Name { get; set; }
        public string Guid { get; set; }
        public IValueGeterAndSetter<TElement, TParameter, object> ValueProvider { get; set; }
        public List<ICriteriaComparer<TElement, TParameter, object>> Criterias { get; set; } = new List<ICriteriaComparer<TElement, TParameter, object>>();
        public IValueCheckForObject CriteriaValueChecker { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
