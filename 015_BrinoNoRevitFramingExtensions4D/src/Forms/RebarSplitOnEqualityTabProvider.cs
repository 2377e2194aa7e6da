/*
 * Describes the rebar split-on-equality tab; unlike its siblings, both its side image and inner
 * image names are built from TAG, so changing TAG renames every file it loads.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;


namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class RebarSplitOnEqualityTabProvider : TreeViewTabProviderBase
    {
        public RebarSplitOnEqualityTabProvider() 
        {
            TAG = "DimRebarsJointDimensions";
            DisplayName = "Split Dimensions on Equality";
            // Concatenation gives DimRebarsJointDimensionsSide.png.
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + TAG + "Side.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string SuffixFileName = TAG;

                // Enabled yields DimRebarsJointDimensionsJ.png and disabled yields
                // DimRebarsJointDimensions.png; exceptions are swallowed, leaving the previous
                // image.
                if (settings.RebarsSplitOnEquality.SplitDimensionsOnEquality) { SuffixFileName += "J"; }

                SuffixFileName += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + SuffixFileName;
            }
            catch { }
        }
    }

    
}
