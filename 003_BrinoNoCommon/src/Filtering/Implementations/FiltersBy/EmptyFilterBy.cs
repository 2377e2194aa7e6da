using System.Collections.Generic;
using Ac.Mui;
using BrinoNo.Common.Filtering.Implementations.CriteriaComparers;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.ValueChecking.Implementations;
using BrinoNo.Common.ValueConverter.Implementations;
using BrinoNo.Common.ValueProviders.Implementations.ParameterValues;

namespace BrinoNo.Common.Filtering.Implementations.FiltersBy
{
    /// <summary>
    /// The "no filter" entry of a filter line: it reads nothing and its only comparer lets every
    /// item through.
    /// </summary>
    public class EmptyFilterBy<TElement, TParameter> : ElementFilterBy<TElement, TParameter>
    {
        public static string EmptyFilterByGuid = "00000000-0000-0000-0000-000000000000";

        public EmptyFilterBy()
        {
            Name = Localization.GetString("globalCaptionNone", "(none)");
            Guid = EmptyFilterByGuid;
            ValueProvider = new EmptyValueProvider<TElement, TParameter, object>();
            Criterias = new List<ICriteriaComparer<TElement, TParameter, object>>() { new EmptyCriteriaComparer<TElement, TParameter>() };
            CriteriaValueChecker = new EmptyValueChecker();
            CriteriaValueConverterToApi = new EmptyValueConverter();
            CriteriaValueConverterFromApi = new EmptyValueConverter();
        }
    }
}
