/*
 * String constants shared by the dynamic legend. Destroy is the button Tag that marks a legend
 * block for removal.
 */
namespace BrinoNo.Revit.DynamicLegend
{
    class GlobalConstantsDL
    {
        public GlobalConstantsDL()
        {

        }

        public static string DynamicLegend_ViewParameterName = "DL_Legend";
        public static string DynamicLegend_ParameterName = "Text";

        public static string Destroy = "Destroy";
        public static string FormatedFieldPrefix = "formated_";
    }
}
