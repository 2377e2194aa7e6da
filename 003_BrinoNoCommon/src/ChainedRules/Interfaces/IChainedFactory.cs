/*
 * Factory contract for a chain: CanConstruct tests the helper, and Next holds the following
 * factory.
 */
using System;
using BrinoNo.Repository.Data.Factory.Interfaces;

namespace BrinoNo.Common.ChainedRules.Interfaces
{
    public interface IChainedFactory<T, THelper> : IFactory<T, THelper>
    {
        Predicate<THelper> CanConstruct { get; set; }
        IChainedFactory<T, THelper> Next { get; set; }
        
    }
}
