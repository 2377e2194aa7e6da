/*
 * Provider contract that also carries a text message.
 */
namespace BrinoNo.Common.ValueProviders.Interfaces
{
    public interface IProviderWithMessage<T>:IProvider<T>
    {
        string Message { get; set; }
    }
}
