/*
 * Collector whose Collect does nothing: it neither records the item nor passes it on to NextStep.
 */
using BrinoNo.Common.ChainedRules.Interfaces;

namespace BrinoNo.Common.ChainedRules.Implementations
{
    public class VoidChainedCollector<T>:IChainedCollector<T>
    {
        public IChainedCollector<T> NextStep { get; set; }
        
        public void Collect(T item)
        {
            
        }
    }
}
