/*
 * Describes the smart-dimensioning tab, whose caption comes from the localized string
 * globalCaptionSmartDimensions and whose side and inner images are both fixed pack URIs set in the
 * constructor.
 */
using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using Ac.Mui;



namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class SmartDimensioningTabProvider : TreeViewTabProviderBase
    {
        public SmartDimensioningTabProvider()
        {
            TAG = "SmartDimensioningTabTemplate";
            DisplayName = Localization.GetString("globalCaptionSmartDimensions");
            TabOutterImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\SmartDimensionsSide.png";
            TabInnerImage = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\SmartDimensionsBottom.png";
        }

        /// <summary>
        /// Settings do not affect this tab, so the inner image set in the constructor stays in
        /// place.
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        { 
        }
    }
}
