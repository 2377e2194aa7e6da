/*
 * Contract that provides a string key for an item and holds a list of key providers.
 */
using System.Collections.Generic;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.Grouping
{
    public interface IGroupKeyProvider<T> : IValueProvider<T, string>
    {
        List<IKeyProvider<T>> ValueProviders { get; set; }
    }
}
