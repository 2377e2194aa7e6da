/*
 * Contract that returns a task producing a value.
 */
using System.Threading.Tasks;

namespace BrinoNo.Common.ValueProviders.Interfaces
{
    public interface IProviderAsync<T>
    {
        Task<T> Provide();
    }
}
