/*
 * Defines the CNC pads nailing tab with a fixed TAG, a localized caption and the PadsNailing_Tab
 * image set.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    using Classes.CNC.ExportConfig;

    public class PadsNailingConfigTab : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// The folder is set before the caption here, but both image properties are still assigned
        /// before SetDefaultImages is called.
        /// </summary>
        public PadsNailingConfigTab()
        {
            this.TAG = "PadsNailingConfigTab";
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionPadsConfigTab", "Pads");
            BaseImageName = "PadsNailing_Tab";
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
