/*
 * Describes one tree-view tab: the constructor fixes its tag, caption and packed side image, and
 * RefreshTabImages later points TabInnerImage at a relative image chosen from the steel detail
 * visibility flags.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;


namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class HdCommonDimensioningInViewTabProvider : TreeViewTabProviderBase
    {
        public HdCommonDimensioningInViewTabProvider()
        {
            TAG = "HDCommonDimensioningInView";
            DisplayName = "Common Dimensioning In View";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\HDCommonDimensioningSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string SuffixFileName = "HDCommonDimensioning";

                // Letters are added in the fixed order F, S, B, so Front and Back alone give
                // HDCommonDimensioningFB.png and no flag gives HDCommonDimensioning.png.
                if (settings.VisibilitySteelDetails.Front){SuffixFileName += "F";}
                if (settings.VisibilitySteelDetails.Side) { SuffixFileName += "S"; }
                if (settings.VisibilitySteelDetails.Back) { SuffixFileName += "B"; }
                
                SuffixFileName += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + SuffixFileName;

            }
            catch { }
        }
    }
}
