/*
 * Constant keys matched against RuleParameter.Name. Lookups such as GetRuleParameter or
 * GetValueDouble find a parameter only when its name equals one of these strings exactly, case
 * included.
 */
namespace BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.GlobalParameters
{
    /// <summary>
    /// The parameters every insert rule has.
    /// </summary>
    public static class GlobalParameterNames
    {
        public const string Elevation = "Elevation";
        public const string Offset = "Offset";
        public const string SEExtension = "SEExtension";
        public const string Justification = "Justification";
        public const string LayoutRule = "LayoutRule";
        public const string LayoutRuleValue = "LayoutRuleValue";
        public const string LayoutDirection = "LayoutDirection";
    }
}
