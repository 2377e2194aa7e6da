/*
 * Contract for a collector step that can link to a next step.
 */
namespace BrinoNo.Common.ChainedRules.Interfaces
{
    public interface IChainedCollector<T>
    {
        IChainedCollector<T> NextStep { get; set; }
        void Collect(T item);
    }
}
