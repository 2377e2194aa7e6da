using System;
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.Common.ValueProviders.Implementations.ParameterValues
{
    /// <summary>
    /// Reads and writes the value of the parameter that ParameterProvider finds on an element.
    /// An element without that parameter, or a parameter without a value, gives null; writing
    /// needs a parameter that is not read-only and a value of its storage type.
    /// </summary>
    public abstract class ByParamValueProviderBase : IValueGeterAndSetter<Element, Parameter, object>
    {
        protected ByParamValueProviderBase(IValueProvider<Element, Parameter> parameterProvider)
        {
            ParameterProvider = parameterProvider;
        }

        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }

        public object Provide(Element item)
        {
            Parameter parameter = item == null ? null : ParameterProvider?.Provide(item);
            if (parameter == null || !parameter.HasValue)
                return null;
            return ValueOf(parameter);
        }

        public bool SetValue(Element item, object value)
        {
            Parameter parameter = item == null ? null : ParameterProvider?.Provide(item);
            if (parameter == null || parameter.IsReadOnly)
                return false;
            try
            {
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        return parameter.Set(Convert.ToDouble(value));
                    case StorageType.Integer:
                        return parameter.Set(Convert.ToInt32(value));
                    case StorageType.ElementId:
                        return value is ElementId id && parameter.Set(id);
                    default:
                        return parameter.Set(value?.ToString());
                }
            }
            catch (FormatException)
            {
                return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }

        protected abstract object ValueOf(Parameter parameter);
    }
}
