/*
 * Defines the CNC rotated plates nailing tab with a fixed TAG, a localized caption and the
 * RotatedPlatesNailing_Tab image set.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class RotatedPlatesNailingConfigTab : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Caption key globalCaptionRotatedPlatesConfigTab falls back to "Rotated Plates";
        /// SetDefaultImages comes after the image folder and base name.
        /// </summary>
        public RotatedPlatesNailingConfigTab()
        {
            this.TAG = "RotatedPlatesNailingConfigTab";
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionRotatedPlatesConfigTab", "Rotated Plates");
            BaseImageName = "RotatedPlatesNailing_Tab";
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
