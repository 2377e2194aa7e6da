/*
 * Describes the steel dimensioning-rules tab; RefreshTabImages builds the inner image name from
 * two boolean settings and stores it as a relative path in TabInnerImage, while the side image
 * stays as the constructor set it.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;


namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class HdDimensioningRulesTabProvider : TreeViewTabProviderBase
    {
        public HdDimensioningRulesTabProvider()
        {
            TAG = "HDDimensioningRules";
            DisplayName = "Dimensioning Rules";
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\HDDimensioningRulesSide.png";
            
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            // A null settings is caught here, leaving TabInnerImage unchanged.
            try
            {
                string SuffixFileName = "HDDimensioningRules";
               
                // TL is added unconditionally, so every result starts with HDDimensioningRulesTL;
                // with both flags set the name becomes HDDimensioningRulesTLTDSL.png, with TD
                // always before SL.
                SuffixFileName += "TL";
                
                if (settings.HostedOnlyTotalDimensionSteel)
                {
                    SuffixFileName += "TD";
                }
                
                if (settings.HostedLinesInGeometryArePrioritySteel)
                {
                    SuffixFileName += "SL";
                }
                

                SuffixFileName += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + SuffixFileName;
               
            }
            catch { }
        }
    }
}
