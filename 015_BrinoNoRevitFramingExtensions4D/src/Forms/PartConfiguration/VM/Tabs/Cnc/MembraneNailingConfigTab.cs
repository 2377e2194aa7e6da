/*
 * Defines the CNC membrane nailing tab with a fixed TAG, a localized caption and the
 * MembraneNailing_Tab images that the CLT panel, details and studs marking tabs reuse.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class MembraneNailingConfigTab : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Caption is looked up under globalCaptionMembraneNailing with English fallback text;
        /// SetDefaultImages follows the two image assignments.
        /// </summary>
        public MembraneNailingConfigTab()
        {
            this.TAG = "MembraneNailingConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionMembraneNailing","Membrane Nailing");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "MembraneNailing_Tab";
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
