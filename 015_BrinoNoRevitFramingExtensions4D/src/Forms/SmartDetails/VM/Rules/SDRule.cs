using BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// A smart-details rule: where its details go on the host (a point or a line, on a side, along
    /// the height or at an end) and the settings they are placed with.
    /// </summary>
    public class SDRule
    {
        public SDRuleType RuleType { get; set; }

        public DetailSettings DetailSettings { get; set; } = new DetailSettings();

        public bool IsSidePointRule() => RuleType == SDRuleType.SidePoint;

        public bool IsHeightPointRule() => RuleType == SDRuleType.HeightPoint;

        public bool IsEndPointRule() => RuleType == SDRuleType.EndPoint;

        public bool IsHorizontalSideLineRule() => RuleType == SDRuleType.HorizontalSideLine;

        public bool IsVerticalSideLineRule() => RuleType == SDRuleType.VerticalSideLine;

        public bool IsHeightLineRule() => RuleType == SDRuleType.HeightLine;

        public bool IsHeightLineRuleCopy() => RuleType == SDRuleType.HeightLineCopy;

        public bool IsEndLineRule() => RuleType == SDRuleType.EndLine;
    }

    public enum SDRuleType
    {
        SidePoint,
        HeightPoint,
        EndPoint,
        HorizontalSideLine,
        VerticalSideLine,
        HeightLine,
        HeightLineCopy,
        EndLine
    }
}
