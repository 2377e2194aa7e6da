/*
 * Defines the inner sheathing mark tab. It shares TAG "SheatingMarkTab" with the outer mark tab
 * and uses the Tab1 sheathing layout images.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class  SheatingMarkInnerTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// The caption key and images match the inner layout and division tabs; the image
        /// properties are assigned before SetDefaultImages.
        /// </summary>
        public SheatingMarkInnerTabProvider()
        {
            this.TAG = "SheatingMarkTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating", "");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";
            BaseImageName = "Sheathing_LayoutTree_Tab1";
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
