using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit
{
    /// <summary>
    /// The settings automatic splits are made with: the longest member (feet) and the gap left
    /// between two pieces at a split.
    /// </summary>
    public class AutoSplitSettings
    {
        public AutoSplitSettings(ToolSettings toolSettings, bool isTopCoverOrBottomPad)
        {
            MaximumLength = (isTopCoverOrBottomPad ? toolSettings?.MaximumLengthOfTimberForTopCoverBottomPad : toolSettings?.MaximumLegthOfTimber) ?? 0;
            SplitGap = toolSettings?.SplitStudGap ?? 0;
        }

        public double MaximumLength { get; }

        public double SplitGap { get; }

        /// <summary>
        /// The end of the splitting member the split is measured from.
        /// </summary>
        public int SplitFromEndPoint { get; set; }
    }

    public static class NoggingSplitManager
    {
        /// <summary>
        /// Removes the frame's automatic nogging splits; true when there were any.
        /// </summary>
        public static bool DeleteNoggingSplits(TotalFrame frame)
        {
            return frame?.SplitsOfFrame?.Splits?.RemoveAll(x => x.GetSettingBool(SettingsConstants.SplitReasonIsAutoNoggingSplit)) > 0;
        }
    }
}
