/*
 * Sets up the tab for outer sheathing at start and end connections, using the
 * Start-End-Connection-Outer image folder and EndConnectionTree_Tab2. SetDefaultImages runs last
 * so the default image paths use these values.
 */
using Ac.Mui;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    public class FreeStartEndOuter : MouseMoveChangeImageTabBase
    {
        public FreeStartEndOuter()
        {
            TAG = "PartConnectionSettingsTab";
            DisplayName = Localization.GetString("globalCaptionStartEndConnectionOuterSheathing");
			BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\EndConnection\\Start-End-Connection-Outer\\";
			BaseImageName = "EndConnectionTree_Tab2";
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
