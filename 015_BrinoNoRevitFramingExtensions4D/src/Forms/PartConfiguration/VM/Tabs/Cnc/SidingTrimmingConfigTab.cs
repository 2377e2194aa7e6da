/*
 * Defines the CNC siding trimming tab with a fixed TAG, a localized caption and the
 * SidingTrimming_Tab image set.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class SidingTrimmingConfigTab : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Caption key globalCaptionSidingTrimming falls back to "Siding Trimming";
        /// SetDefaultImages runs after both image properties are assigned.
        /// </summary>
        public SidingTrimmingConfigTab()
        {
            this.TAG = "SidingTrimmingConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSidingTrimming","Siding Trimming");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "SidingTrimming_Tab";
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
