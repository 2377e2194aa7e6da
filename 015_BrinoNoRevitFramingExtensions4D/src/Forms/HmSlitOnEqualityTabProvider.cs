/*
 * Describes the concrete split-on-equality tab, swapping its inner image according to the
 * HostedConcreteSplitOnEquality setting while the side image stays fixed.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;


namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class HmSlitOnEqualityTabProvider : TreeViewTabProviderBase
    {
        public HmSlitOnEqualityTabProvider()
        {
            TAG = "HMSlitOnEquality";
            DisplayName = "Split Dimensions on Equality";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\HMJointDimensionsSide.png";
           
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string SuffixFileName = "HMJointDimensions";

                // Appending J yields HMJointDimensionsJ.png when splitting is on, else
                // HMJointDimensions.png; a null settings or nested object throws and is swallowed,
                // so the previous image remains.
                if (settings.HostedConcreteSplitOnEquality.SplitDimensionsOnEquality)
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
