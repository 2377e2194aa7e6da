/*
 * Describes the standard cuts tab; RefreshTabImages composes the inner image name from the
 * positioning rule and the two cut-joining flags and stores a relative path in TabInnerImage.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class StandartCutsTabProvider : TreeViewTabProviderBase
    {
        public StandartCutsTabProvider()
        {
            TAG = "StandartCuts";
            DisplayName = "StandardCuts";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\StandartCutsSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            // A null settings throws here and is swallowed, keeping the previous image.
            try
            {
                string SuffixFileName = "StandartCuts";
                // Rules other than TopLeftRule and NoRule append no code.
                if (settings.PositioningRule == DimensionPositioningRules.TopLeftRule)
                {
                    SuffixFileName += "TL";
                }
                else if (settings.PositioningRule == DimensionPositioningRules.NoRule)
                {
                    SuffixFileName += "NS";
                }
                // JoinStandartAndNonStandartCuts takes precedence: when it is true JALL is added
                // and JoinStandartCuts is not checked, so NoRule with both flags set gives
                // StandartCutsNSJALL.png.
                if (settings.JoinStandartAndNonStandartCuts)
                {
                    SuffixFileName += "JALL";
                }
                else if (settings.JoinStandartCuts)
                {
                    SuffixFileName += "J";
                }
                SuffixFileName += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + SuffixFileName;
            }
            catch { }
        }
    }
}
