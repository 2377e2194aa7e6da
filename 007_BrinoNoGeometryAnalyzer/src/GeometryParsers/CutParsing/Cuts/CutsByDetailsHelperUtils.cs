using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    /// <summary>
    /// Reads which CNC command a cutting detail stands for.
    /// </summary>
    public static class CutsByDetailsHelperUtils
    {
        public const string CommandNameParameter = "CNC Command";

        /// <summary>
        /// The detail's command name for the machine format ("btl", "bvx"): the parameter
        /// "CNC Command BVX" (format in capitals) when the element has it, else "CNC Command".
        /// With typeOnly the type's parameters alone are read. Empty when there is none.
        /// </summary>
        public static string GetDetailCommandName(Element e, bool typeOnly, string machineFormat = "btl")
        {
            Element source = typeOnly ? e.Document?.GetElement(e.GetTypeId()) : e;

            Parameter parameter = null;

            if (string.IsNullOrEmpty(machineFormat) == false)
            {
                parameter = ParameterUtilsAc.GetParameter_InstanceOrType(source, CommandNameParameter + " " + machineFormat.ToUpper());
            }

            if (parameter == null)
            {
                parameter = ParameterUtilsAc.GetParameter_InstanceOrType(source, CommandNameParameter);
            }

            return parameter?.AsString() ?? string.Empty;
        }
    }
}
