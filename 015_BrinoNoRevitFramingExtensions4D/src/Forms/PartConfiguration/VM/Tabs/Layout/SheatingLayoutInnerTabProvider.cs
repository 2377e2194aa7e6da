/*
 * Defines the inner sheathing layout tab. It shares TAG "SheathingLayoutTab" with the outer layout
 * tab and uses the Tab1 images of the sheathing layout folder.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class  SheatingLayoutInnerTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Same caption key and images as the inner division profile tab, so only TAG tells them
        /// apart; SetDefaultImages comes last.
        /// </summary>
        public SheatingLayoutInnerTabProvider()
        {
            this.TAG = "SheathingLayoutTab";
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
