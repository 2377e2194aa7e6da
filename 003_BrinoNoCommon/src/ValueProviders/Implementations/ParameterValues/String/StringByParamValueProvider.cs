/*
 * Reads a parameter's raw stored text through AsString. The base class finds the parameter, gives
 * null when it is missing or valueless, and handles writing.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.ParameterValues.String
{
    /// <summary>
    /// The parameter's text.
    /// </summary>
    public class StringByParamValueProvider : ByParamValueProviderBase
    {
        public StringByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider) : base(parameterProvider)
        {
        }

        protected override object ValueOf(Parameter parameter)
        {
            return parameter.AsString();
        }
    }
}
