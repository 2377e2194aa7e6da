/*
 * Contract for one link in a chain of value providers: a predicate that selects this link's
 * provider, and a fallback link for items it rejects.
 */
using System;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ChainedRules.Interfaces
{
    public interface IChainValueProvider<T, TValue>:
        IValueProvider<T, TValue>
    {
        Func<T, bool> Predicate { get; set; }
        IValueProvider<T, TValue> ValueProvider { get; set; }
        IValueProvider<T, TValue> NextValueProvider { get; set; }
    }
}
