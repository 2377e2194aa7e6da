/*
 * Chained collector contract that also holds an object for reading and writing a parameter value
 * on items.
 */
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ChainedRules.Interfaces
{
    public interface IParameterValueCollector<T, TParamSource, TSource, TParamValue> : IChainedCollector<T>
    {
        IValueGeterAndSetter<TParamSource, TSource, TParamValue> ParameterValueProvider { get; set; }
    }
}
