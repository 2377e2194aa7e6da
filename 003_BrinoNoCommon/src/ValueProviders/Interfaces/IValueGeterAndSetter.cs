/*
 * Contract that both reads and sets a value on an item, and also holds a provider for the item's
 * underlying source.
 */
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
namespace BrinoNo.Common.ValueProviders.Interfaces
{
    public interface IValueGeterAndSetter<T,TSource,TValue>:IValueProvider<T,TValue>,IValueSetter<T, TValue>
    {
        IValueProvider<T,TSource> ParameterProvider { get; set; }
    }
}
