/*
 * Describes the split-on-equality tab for the main element; its inner image is picked from
 * MainElementSplitOnEquality, and unlike the sibling tabs its file names carry no prefix.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;


namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class MeSlitOnEqualityTabProvider : TreeViewTabProviderBase
    {
        public MeSlitOnEqualityTabProvider()
        {
            TAG = "MESlitOnEquality";
            DisplayName = "Split Dimensions on Equality";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\JointDimensionsSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            // Errors are swallowed, so a failed refresh keeps the earlier image.
            try
            {
                string SuffixFileName = "JointDimensions";

                // Enabled gives JointDimensionsJ.png and disabled gives JointDimensions.png; this
                // path is relative, whereas TabOutterImage uses a pack URI.
                if (settings.MainElementSplitOnEquality.SplitDimensionsOnEquality)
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
