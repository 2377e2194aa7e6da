/*
 * Picks a value for an item through a chain of rules. When Predicate accepts the item, this link's
 * ValueProvider answers. Otherwise the item passes to NextValueProvider, so providers can be
 * linked into an ordered list.
 */
using System;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Common.ChainedRules.Interfaces;

namespace BrinoNo.Common.ChainedRules.Implementations
{
    public class ChainValueProvider<T, TValue> : IChainValueProvider<T, TValue>  
    {
        public Func<T, bool> Predicate { get; set; }
        public IValueProvider<T, TValue> ValueProvider { get; set; }
        public IValueProvider<T, TValue> NextValueProvider { get; set; }

        public TValue Provide(T item)
        {
            if (Predicate != null && Predicate.Invoke(item))
            {
                return ValueProvider.Provide(item);
            }
            else if (NextValueProvider != null)
            {
                return NextValueProvider.Provide(item);
            }

            // Reached when Predicate is null or false and no next link is set; the result is null,
            // or zero for value types.
            return default;
        }
    }
   
}
