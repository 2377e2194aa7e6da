/*
 * Describes the steel split-on-equality tab, whose inner image toggles between two files depending
 * on one setting; the caption says Split while the images use the JointDimensions names.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;


namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class HdSlitOnEqualityTabProvider : TreeViewTabProviderBase
    {
        public HdSlitOnEqualityTabProvider()
        {
            TAG = "HDSlitOnEquality";
            DisplayName = "Split Dimensions on Equality";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\HDJointDimensionsSide.png";
           
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string SuffixFileName = "HDJointDimensions";

                // True gives HDJointDimensionsJ.png and false gives HDJointDimensions.png; a null
                // settings or null HostedSteelSplitOnEquality throws and is swallowed, keeping the
                // old image.
                if (settings.HostedSteelSplitOnEquality.SplitDimensionsOnEquality)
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
