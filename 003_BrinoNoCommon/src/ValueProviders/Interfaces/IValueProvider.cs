/*
 * Contracts that derive a value from one item, or from a pair of items.
 */
namespace BrinoNo.Common.ValueProviders.Interfaces
{
    public interface IValueProvider<T, TValue>
    {
        TValue Provide(T item);
    }

    public interface IValueProvider<T, Y, TValue> 
    {
        TValue Provide(T tItem, Y yItem);
    }
}
