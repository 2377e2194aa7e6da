using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.ParameterValues
{
    /// <summary>
    /// Reads nothing and writes nothing: every item gives the default value.
    /// </summary>
    public class EmptyValueProvider<T, TSource, TValue> : IValueGeterAndSetter<T, TSource, TValue>
    {
        public IValueProvider<T, TSource> ParameterProvider { get; set; }

        public TValue Provide(T item)
        {
            return default(TValue);
        }

        public bool SetValue(T item, TValue value)
        {
            return false;
        }
    }
}
