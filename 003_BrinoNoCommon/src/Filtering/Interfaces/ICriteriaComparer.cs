/*
 * Contract for a named, identified test of an element's value, read through a provider, against a
 * criteria value.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities;

namespace BrinoNo.Common.Filtering.Interfaces
{
    public interface ICriteriaComparer<T,TSource, TValue>
    {
        string Guid { get; set; }
        string Name { get; set; }
        bool MeetsCriteria(T e, IValueGeterAndSetter<T,TSource, TValue> item, TValue criteria);
    }
}
