using System.Collections.Generic;

namespace BrinoNo.Revit.Extentions.VB
{
    /// <summary>
    /// How the insert dialog is set up: as the smart hangers tool (with its rule parameter order
    /// and pictures) or plain, and whether rules get their additional parameters.
    /// </summary>
    public static class GlobalConstantsIE
    {
        public static bool IsSmartHangers = false;
        public static bool ShowAdditionalParameters = true;
        public static readonly List<string> SmartHangersRulesOrder = new List<string>
        {
            "ConnectionType", "ConnectionDirection", "Connect2Category", "IntersectionCategory", "IntersectionFamilyType",
            "IntersectionMaxDistance", "LayoutRule", "LayoutRuleValue", "Justification", "Offset", "SEExtension", "SEExtensionOption"
        };
    }
}
