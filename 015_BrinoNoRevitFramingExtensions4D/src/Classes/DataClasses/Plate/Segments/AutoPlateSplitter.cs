using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments
{
    public static class AutoPlateSplitter
    {
        /// <summary>
        /// The splits, each with the lengthening of the two plates that meet at it: each is cut
        /// back by half the split gap. A split at a stud has no mirrored split on other plates, so
        /// the same splits come back.
        /// </summary>
        public static List<SegmentSplitInfo> CalculateAdditionalDataAndMirroredSplits(AutoSplitSettings settings, List<SegmentSplitInfo> splits)
        {
            foreach (SegmentSplitInfo split in splits)
            {
                split.SetSplitLengtheningData(new AutoSplitPlateData
                {
                    LengthenStart = -settings.SplitGap / 2,
                    LengthenEnd = -settings.SplitGap / 2,
                    LengthenEnds = LengthenEndType.Both
                });
            }
            return splits.ToList();
        }
    }
}
