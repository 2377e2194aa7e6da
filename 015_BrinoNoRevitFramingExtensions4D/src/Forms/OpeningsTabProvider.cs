/*
 * Describes the openings tab; RefreshTabImages encodes three settings into the inner image name:
 * the positioning rule, whether openings are joined into one line, and whether the opening-size
 * threshold exceeds 4.0.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class OpeningsTabProvider : TreeViewTabProviderBase
    {
        public OpeningsTabProvider()
        {
            TAG = "Openings";
            DisplayName = "Openings";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\OpeningsSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            // A null settings throws, is swallowed, and leaves TabInnerImage untouched.
            try
            {
                string SuffixFileName = "Openings";
                // Only TopLeftRule and NoRule add a code (TL or NS); any other rule adds nothing.
                if (settings.PositioningRule == DimensionPositioningRules.TopLeftRule)
                {
                    SuffixFileName += "TL";
                }
                else if (settings.PositioningRule == DimensionPositioningRules.NoRule)
                {
                    SuffixFileName += "NS";
                }
                if (settings.JoinOpeningsInOneLine)
                {
                    SuffixFileName += "J";
                }
                // The comparison is strict: 4.5 adds DO, while exactly 4.0 or less adds DC, so
                // TopLeftRule, joined and 4.5 yield OpeningsTLJDO.png.
                if (settings.CutIsOpeningIfBiggerThen > 4.0)
                {
                    SuffixFileName += "DO";

                }
                else
                {
                    SuffixFileName += "DC";
                }
                SuffixFileName += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + SuffixFileName;
            }
            catch { }
        }
    }
}
