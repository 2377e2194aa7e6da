/*
 * Describes one filterable property. It holds the provider that reads and writes the value, the
 * comparers that can apply to it, a checker for criteria input, and converters that turn criteria
 * values into and out of the API form.
 */
using System.Collections.Generic;
using BrinoNo.Common.ValueChecking.Interfaces;
using BrinoNo.Common.ValueConverter.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.Filtering.Interfaces
{
    public interface IFilterBy<T, TSource, TValue>
    {
        string Name { get; set; }
        string Guid { get; set; }
        IValueGeterAndSetter<T,TSource, TValue> ValueProvider { get; set; }
        List<ICriteriaComparer<T,TSource, TValue>> Criterias { get; set; }
        IValueCheckForObject CriteriaValueChecker { get; set; }
        IValueConverter<TValue,TValue> CriteriaValueConverterToApi { get; set; }
        IValueConverter<TValue,TValue> CriteriaValueConverterFromApi { get; set; }
    }
}
