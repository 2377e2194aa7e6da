/*
 * Reads a parameter's stored whole number as a boxed int. The base class finds the parameter,
 * gives null when it is missing or has no value, and handles writing back.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.ParameterValues.Integer
{
    /// <summary>
    /// The parameter's whole number (1 and 0 for Yes/No parameters).
    /// </summary>
    public class IntegerByParamValueProvider : ByParamValueProviderBase
    {
        public IntegerByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider) : base(parameterProvider)
        {
        }

        protected override object ValueOf(Parameter parameter)
        {
            return parameter.AsInteger();
        }
    }
}
