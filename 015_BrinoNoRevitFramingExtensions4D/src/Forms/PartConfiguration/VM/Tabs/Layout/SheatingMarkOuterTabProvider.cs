/*
 * Defines the outer sheathing mark tab. It shares TAG "SheatingMarkTab" with the inner mark tab
 * and uses the Tab2 sheathing layout images.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class SheatingMarkOuterTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// The caption key and images match the outer layout and division tabs; the image
        /// properties are assigned before SetDefaultImages.
        /// </summary>
        public SheatingMarkOuterTabProvider()
        {
            this.TAG = "SheatingMarkTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionOuterSheating", "");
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
