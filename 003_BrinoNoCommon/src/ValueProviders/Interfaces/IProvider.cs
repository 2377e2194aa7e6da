/*
 * Contract that returns a value without taking any input.
 */
using BrinoNo.ElementUtils;
using Autodesk.Revit.DB;

namespace BrinoNo.Common.ValueProviders.Interfaces
{
    public interface IProvider<T>
    {
        T Provide();
    }
}
