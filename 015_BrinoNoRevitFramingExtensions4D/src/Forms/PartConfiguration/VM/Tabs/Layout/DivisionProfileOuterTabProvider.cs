/*
 * Defines the outer sheathing division profile tab. It shares TAG "DivisionProfileTab" with the
 * inner tab and uses the second sheathing layout image set.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class DivisionProfileOuterTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Caption comes from the outer sheathing key; the SheathingLayout folder and the Tab2 base
        /// name are set before SetDefaultImages.
        /// </summary>
        public DivisionProfileOuterTabProvider()
        {
            this.TAG = "DivisionProfileTab";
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
