/*
 * Contract for running a function or an action and returning a task for it.
 */
using System;
using System.Threading.Tasks;

namespace BrinoNo.Common.Excecutors.AsyncExecutors
{
    public interface IAsyncExecutor
    {
        Task<TResult> Run<TResult>(Func<TResult> action);
        Task Run(Action action);
    }
}
