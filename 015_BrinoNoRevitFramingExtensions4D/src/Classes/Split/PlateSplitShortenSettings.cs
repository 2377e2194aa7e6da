/*
 * Holds one split/shorten data entry per item of a connection definition and answers whether any
 * entry has an active split or shorten, or whether all lengthen distances are zero. Synch makes
 * the list length match the definition's item count.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using BrinoNo.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Split
{
    public class PlateSplitShortenSettings
    {
        public List<FrameJoinSplitData> PlateSplitData { get; set; } = new List<FrameJoinSplitData>();

        public PlateSplitShortenSettings()
        {
            
        }

        /// <param name="plateBlock"></param>
        public void Synch(CustomConnectionBase plateBlock)
        {
            // Resizes the list to the definition's item count. Surplus entries are cut from the
            // end and missing ones are appended as defaults: with 2 entries and 5 items, i runs 3
            // to 5 and adds 3. Any exception, such as one from a null plateBlock, is swallowed.
            try
            {
                if (PlateSplitData == null)
                {
                    PlateSplitData = new List<FrameJoinSplitData>();
                }

                var count = plateBlock.Definition.Items.Count;

                if (PlateSplitData.Count > count)
                {
                    PlateSplitData.RemoveRange(count, PlateSplitData.Count - count);
                }
                else if (PlateSplitData.Count < count)
                {
                    for(var i = PlateSplitData.Count + 1; i <= count; i ++)
                    {
                        PlateSplitData.Add( new FrameJoinSplitData());
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        public bool HasActiveSplits()
        {
            return this.PlateSplitData?.Any(item => item.HasSplitAndValidStudNumber()) == true;
        }

        public bool HasActiveShorten()
        {
            return this.PlateSplitData?.Any(item => item.HasShortenAndValidStudNumber()) == true;
        }

        public bool LengthenIsZero()
        {
            // An empty list gives true, since All holds when there are no entries; a null list
            // gives false.
            return this.PlateSplitData?.All(item => item.LengthenDistance.IsZero()) == true;
        }
    }
}
