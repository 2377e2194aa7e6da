/*
 * Sets up the L-connection tab for inner sheathing at an inner corner, with images under
 * Inner-Corner-Inner-Sheating and base name LConnectionTree_Tab2. SetDefaultImages must follow
 * these assignments because it reads them.
 */
using Ac.Mui;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LInnerCornerInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public LInnerCornerInnerTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionInnerInnerSheating");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Inner-Corner-Inner-Sheating\\";
			BaseImageName = "LConnectionTree_Tab2";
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
