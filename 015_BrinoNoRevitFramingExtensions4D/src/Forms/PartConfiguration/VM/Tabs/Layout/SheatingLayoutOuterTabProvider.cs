/*
 * Defines the outer sheathing layout tab. It shares TAG "SheathingLayoutTab" with the inner layout
 * tab and uses the Tab2 images of the sheathing layout folder.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class SheatingLayoutOuterTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Same caption key and images as the outer division profile tab, so only TAG tells them
        /// apart; SetDefaultImages comes last.
        /// </summary>
        public SheatingLayoutOuterTabProvider()
        {
            this.TAG = "SheathingLayoutTab";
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
