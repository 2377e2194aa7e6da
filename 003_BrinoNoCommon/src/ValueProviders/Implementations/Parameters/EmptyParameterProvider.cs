using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.Parameters
{
    /// <summary>
    /// Finds no parameter on any element.
    /// </summary>
    public class EmptyParameterProvider : IValueProvider<Element, Parameter>
    {
        public Parameter Provide(Element item)
        {
            return null;
        }
    }
}
