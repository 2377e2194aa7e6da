/*
 * Sets up the tab for free-end connection sheathing, taking its caption from
 * FramingLocalizationUtils rather than Localization, with images from the Free-End-Outer-Inner
 * folder. SetDefaultImages is called only after the path and base name are set, since it builds
 * the image paths from them.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class FreeEndStartTabProvider : MouseMoveChangeImageTabBase
    {
        public FreeEndStartTabProvider()
        {
            TAG = "PartConnectionSettingsTab";
			DisplayName = FramingLocalizationUtils.GetString("globalCaptionFreeEndConnectionSheathing");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\EndConnection\\Free-End-Outer-Inner\\";
			BaseImageName = "EndConnectionTree_Tab3";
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
