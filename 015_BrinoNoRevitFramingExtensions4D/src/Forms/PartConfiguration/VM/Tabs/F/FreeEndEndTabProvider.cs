/*
 * Sets up the tab for free end-end connection sheathing, pointing at the Free-End-End-Outer-Inner
 * image folder with base name EndConnectionTree_Tab4. SetDefaultImages comes last because it reads
 * both values to build the tab image paths.
 */
using Ac.Mui;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    public class FreeEndEndTabProvider : MouseMoveChangeImageTabBase
    {
        public FreeEndEndTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionFreeEndEndConnectionSheathing");
			BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\EndConnection\\Free-End-End-Outer-Inner\\";
			BaseImageName = "EndConnectionTree_Tab4";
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
