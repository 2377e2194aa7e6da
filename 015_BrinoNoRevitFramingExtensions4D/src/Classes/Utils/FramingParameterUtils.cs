using BrinoNo.ElementUtils;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FramingParameterUtils
    {
        /// <summary>
        /// The value of the element's parameter of the name as text, the type's when the instance
        /// has none; empty when neither has it.
        /// </summary>
        public static string GetParameterValueAsString(Element element, string parameterName)
        {
            return ParameterUtilsAc.GetParameterValueString(ParameterUtilsAc.GetParameter_InstanceOrType(element, parameterName), false) ?? string.Empty;
        }

        /// <summary>
        /// Writes the member's parameter; false when it has none or the value does not fit.
        /// </summary>
        public static bool SetParameterValue(Element element, string parameterName, object value)
        {
            return ParameterUtilsAc.SetParameterValue(element, parameterName, value);
        }

        public static bool SetParameterValue(Element element, BuiltInParameter parameter, object value)
        {
            return ParameterUtilsAc.SetParameterValue(element, parameter, value);
        }
    }
}
