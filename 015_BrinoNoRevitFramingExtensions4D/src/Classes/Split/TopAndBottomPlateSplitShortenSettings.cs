/*
 * Groups PlateSplitShortenSettings for the top plate, bottom plate, top cover and bottom pad, with
 * two flags saved from the dialog. The end-connection constructor seeds all four from one
 * connection's split data. The parameterless one leaves TopPlate and BottomPlate null, yet both
 * aggregate queries call them directly.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;


namespace BrinoNo.Revit.FramingExtensions4D.Classes.Split
{
    public class TopAndBottomPlateSplitShortenSettings
    {
        #region Public Properties

        /// <summary>
        /// Is used to save the IsExpanded state of the selected property in the dialog
        /// </summary>
        public bool IsExpanded { get; set; }

        /// <summary>
        /// Is used to save the CutEndByConnectionAngle state of the selected property in the dialog
        /// </summary>
        public bool CutEndByConnectionAngle { get; set; }

        /// <summary>
        /// Null unless it is assigned or built by the connection constructor; HasAnyActiveShorten
        /// and LengthenIsZero need it non-null.
        /// </summary>
        public PlateSplitShortenSettings TopPlate { get; set; }

        public PlateSplitShortenSettings BottomPlate { get; set; }

        public PlateSplitShortenSettings TopCover { get; set; }  = new PlateSplitShortenSettings();

        public PlateSplitShortenSettings BottomPad { get; set; } = new PlateSplitShortenSettings();

        #endregion

        public TopAndBottomPlateSplitShortenSettings()
        {
            
        }

        public TopAndBottomPlateSplitShortenSettings(RotatableConnectionBase endConnection)
        {
            // A missing connection falls back to a default FrameJoinSplitData, so every part still
            // gets one entry.
            var frameJoinSpitInfo = endConnection?.FrameJoinSpitInfo ?? new FrameJoinSplitData();

            // Each part's one-entry list is filled by a separate CloneXML call on the same source.
            TopPlate = new PlateSplitShortenSettings()
            {
                PlateSplitData = new List<FrameJoinSplitData>
                {
                    ObjectCopier.CloneXML<FrameJoinSplitData>(frameJoinSpitInfo)
                }
            };

            BottomPlate = new PlateSplitShortenSettings()
            {
                PlateSplitData = new List<FrameJoinSplitData>
                {
                    ObjectCopier.CloneXML<FrameJoinSplitData>(frameJoinSpitInfo)
                }
            };

            TopCover = new PlateSplitShortenSettings()
            {
                PlateSplitData = new List<FrameJoinSplitData>
                {
                    ObjectCopier.CloneXML<FrameJoinSplitData>(frameJoinSpitInfo)
                }
            };

            BottomPad = new PlateSplitShortenSettings()
            {
                PlateSplitData = new List<FrameJoinSplitData>
                {
                    ObjectCopier.CloneXML<FrameJoinSplitData>(frameJoinSpitInfo)
                }
            };

            CutEndByConnectionAngle = frameJoinSpitInfo.CutEndByConnectionAngle;
        }

        /// <summary>
        /// Cover and pad count only when set, so a null one reads as no shorten. Evaluation stops
        /// at the first part that reports one.
        /// </summary>
        public bool HasAnyActiveShorten() => TopPlate.HasActiveShorten() || BottomPlate.HasActiveShorten() || (TopCover?.HasActiveShorten() ?? false) || (BottomPad?.HasActiveShorten() ?? false);

        /// <summary>
        /// Only the top and bottom plates are checked; cover and pad lengthen values are ignored.
        /// </summary>
        public bool LengthenIsZero() => TopPlate.LengthenIsZero() && BottomPlate.LengthenIsZero();

    }
}
