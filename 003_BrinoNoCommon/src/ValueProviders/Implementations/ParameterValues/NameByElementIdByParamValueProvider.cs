using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.ParameterValues
{
    /// <summary>
    /// The name of the element an id parameter points to; an invalid or unknown id gives null.
    /// </summary>
    public class NameByElementIdByParamValueProvider : ByParamValueProviderBase
    {
        public NameByElementIdByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider) : base(parameterProvider)
        {
        }

        protected override object ValueOf(Parameter parameter)
        {
            ElementId id = parameter.AsElementId();
            if (id == null || id == ElementId.InvalidElementId)
                return null;
            return parameter.Element?.Document?.GetElement(id)?.Name;
        }
    }
}
