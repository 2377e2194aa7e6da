/*
 * Describes the concrete dimensioning-rules tab; RefreshTabImages derives its inner image from a
 * single total-dimension flag and sets it as a relative path.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;


namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class HmDimensioningRulesTabProvider : TreeViewTabProviderBase
    {
        public HmDimensioningRulesTabProvider()
        {
            TAG = "HMDimensioningRules";
            DisplayName = "Dimensioning Rules";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\HMDimensioningRulesSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            // Exceptions are swallowed, leaving TabInnerImage as it was.
            try
            {
                string SuffixFileName = "HMDimensioningRules";

                // TL is always present, so only two names can result: HMDimensioningRulesTL.png,
                // or HMDimensioningRulesTLTD.png when HostedOnlyTotalDimensionConrete is true.
                SuffixFileName += "TL";

                if (settings.HostedOnlyTotalDimensionConrete)
                {
                    SuffixFileName += "TD";
                }

                SuffixFileName += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + SuffixFileName;

            }
            catch { }
        }
    }
}
