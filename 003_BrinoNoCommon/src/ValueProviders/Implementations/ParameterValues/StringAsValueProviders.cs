using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.ParameterValues
{
    /// <summary>
    /// The parameter's value as the user sees it (its value string, e.g. a material name for a
    /// material id); text parameters give their text.
    /// </summary>
    public class StringAsValueProviders : ByParamValueProviderBase
    {
        public StringAsValueProviders(IValueProvider<Element, Parameter> parameterProvider) : base(parameterProvider)
        {
        }

        protected override object ValueOf(Parameter parameter)
        {
            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }
    }
}
