/*
 * Sets up the additional opening offset tab for outer sheathing under tag
 * AdditionalOpeningOffsetTab, using the SheathingLayout folder and base name
 * Sheathing_LayoutTree_Tab2. SetDefaultImages must come after both assignments, since it reads
 * them to build the default image paths.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class AdditionalOpeningOffsetOutterTabProvider : MouseMoveChangeImageTabBase
    {
        public AdditionalOpeningOffsetOutterTabProvider()
        {
            TAG = "AdditionalOpeningOffsetTab";
			DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating","");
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
