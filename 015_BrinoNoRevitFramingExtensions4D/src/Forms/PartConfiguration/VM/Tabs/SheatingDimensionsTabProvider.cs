/*
 * Sets up the sheathing dimensions tab, whose tag and base image name are the same string.
 * SetDefaultImages, called last, builds the SheathingDimensionsTree_Tab1 _2D and _3D paths under
 * the SheatingDimensions folder, which may be redirected by host type.
 */
using Ac.Mui;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class SheatingDimensionsTabProvider : MouseMoveChangeImageTabBase
    {
        public SheatingDimensionsTabProvider()
        {
            TAG = "SheathingDimensionsTree_Tab1";
            DisplayName = Localization.GetString("globalCaptionSheatingDimensions");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheatingDimensions\\";
            BaseImageName = "SheathingDimensionsTree_Tab1";
            SetDefaultImages();
        }
        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
            try
            {
            }
            catch { }
        }
    }
}
