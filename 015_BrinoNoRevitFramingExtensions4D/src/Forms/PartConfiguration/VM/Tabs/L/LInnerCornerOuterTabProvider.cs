/*
 * Sets up the L-connection tab for outer sheathing at an inner corner, with images from
 * Inner-Corner-Outer-Sheating and base name LConnectionTree_Tab4. The default images are built
 * last, from those two values.
 */
using Ac.Mui;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LInnerCornerOuterTabProvider : MouseMoveChangeImageTabBase
    {
        public LInnerCornerOuterTabProvider()
        {
			TAG = "PartConnectionSettingsTab";
			DisplayName = Localization.GetString("globalCaptionInnerOuterSheating");
			BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Inner-Corner-Outer-Sheating\\";
			BaseImageName = "LConnectionTree_Tab4";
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
