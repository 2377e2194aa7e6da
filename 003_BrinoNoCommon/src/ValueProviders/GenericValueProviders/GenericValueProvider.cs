using System;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.GenericValueProviders
{
    /// <summary>
    /// Derives the value by the function it is made with.
    /// </summary>
    public class GenericValueProvider<T, TValue> : IValueProvider<T, TValue>
    {
        private readonly Func<T, TValue> _provide;

        public GenericValueProvider(Func<T, TValue> provide)
        {
            _provide = provide;
        }

        public TValue Provide(T item)
        {
            return _provide(item);
        }
    }
}
