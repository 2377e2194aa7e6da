/*
 * Reads a parameter's stored number as a double in internal units, with no unit conversion. The
 * base class finds the parameter, gives null when it is missing or valueless, and handles writing.
 */
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.ParameterValues.Double
{
    /// <summary>
    /// The parameter's number in internal units.
    /// </summary>
    public class DoubleByParamValueProvider : ByParamValueProviderBase
    {
        public DoubleByParamValueProvider(IValueProvider<Element, Parameter> parameterProvider) : base(parameterProvider)
        {
        }

        protected override object ValueOf(Parameter parameter)
        {
            return parameter.AsDouble();
        }
    }
}
