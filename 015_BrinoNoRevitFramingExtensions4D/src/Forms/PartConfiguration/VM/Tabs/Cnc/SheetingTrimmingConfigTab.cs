/*
 * Defines the CNC sheathing trimming tab with a fixed TAG, a localized caption and the
 * SheathingTrimming_Tab image set.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class SheetingTrimmingConfigTab : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Caption falls back to "Sheathing Trimming" when the key has no translation;
        /// SetDefaultImages follows the image folder and base name.
        /// </summary>
        public SheetingTrimmingConfigTab()
        {
            this.TAG = "SheetingTrimmingConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSheetingTrimming","Sheathing Trimming");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "SheathingTrimming_Tab";
            SetDefaultImages();
        }






        public void RefreshTabImages(AdvancedConfigVM settings)
        {
            try
            {






            }
            catch { }
        }
    }
}
