/*
 * Parameter collector whose Collect ignores the item. It does not use ParameterValueProvider and
 * does not forward to NextStep, so in a chain processing stops at this step.
 */
using BrinoNo.Common.ChainedRules.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ChainedRules.Implementations
{
    public class VoidParameterValueCollectorRule<T,TParamSource,TSource,TParamValue>:IParameterValueCollector<T, TParamSource, TSource, TParamValue>
    {
        public IValueGeterAndSetter<TParamSource, TSource, TParamValue> ParameterValueProvider { get; set; }
        public IChainedCollector<T> NextStep { get; set; }
        public void Collect(T item)
        {
            
        }
    }
}
