/*
 * Describes the concrete counterpart of the common-dimensioning tab: fixed tag, caption and side
 * image, with RefreshTabImages choosing the inner image from the concrete detail visibility flags.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;


namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class HmCommonDimensioningInViewTabProvider : TreeViewTabProviderBase
    {
        public HmCommonDimensioningInViewTabProvider()
        {
            TAG = "HMCommonDimensioning";
            DisplayName = "Common Dimensioning In View";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\HMCommonDimensioningSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            // Any exception, such as from a null settings, is swallowed and TabInnerImage stays
            // unchanged.
            try
            {
                string SuffixFileName = "HMCommonDimensioning";

                // Flags append F, S and B in that order, so Side and Back give
                // HMCommonDimensioningSB.png and all three give HMCommonDimensioningFSB.png.
                if (settings.VisibilityConcreteDetails.Front) { SuffixFileName += "F"; }
                if (settings.VisibilityConcreteDetails.Side) { SuffixFileName += "S"; }
                if (settings.VisibilityConcreteDetails.Back) { SuffixFileName += "B"; }
                
                SuffixFileName += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + SuffixFileName;
                

            }
            catch { }
        }
    }
}
