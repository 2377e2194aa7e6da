/*
 * Defines the inner sheathing division profile tab. It shares TAG "DivisionProfileTab" with the
 * outer tab and uses the first sheathing layout image set.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class  DivisionProfileInnerTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Caption comes from the inner sheathing key; the SheathingLayout folder and the Tab1 base
        /// name are set before SetDefaultImages.
        /// </summary>
        public DivisionProfileInnerTabProvider()
        {
            this.TAG = "DivisionProfileTab";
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
