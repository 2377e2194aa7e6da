namespace BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameter_Manual
{
    public static class RuleParameterManual
    {
    }
}
