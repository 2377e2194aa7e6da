/*
 * Sets up the special layout split settings tab under tag SplitSettingsTab. It reuses the
 * SheathingLayout folder and the Sheathing_LayoutTree_Tab2 base name, so its default images are
 * the same files the outer additional opening offset tab uses.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared
{
    public class SplitSettingsTabProvider : MouseMoveChangeImageTabBase
    {
        public SplitSettingsTabProvider()
        {
            TAG = "SplitSettingsTab";
			DisplayName = FramingLocalizationUtils.GetString("globalCaptionSpecialLayout","Special Layout");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";
			BaseImageName = "Sheathing_LayoutTree_Tab2";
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
