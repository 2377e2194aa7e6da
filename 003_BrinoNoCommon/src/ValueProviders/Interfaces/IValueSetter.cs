/*
 * Contract that sets a value on an item and returns a bool.
 */
using System.IO.Ports;

namespace BrinoNo.Common.ValueProviders.Interfaces
{
    public interface IValueSetter<T, TValue>
    {
        bool SetValue(T item, TValue value);
    }
}
