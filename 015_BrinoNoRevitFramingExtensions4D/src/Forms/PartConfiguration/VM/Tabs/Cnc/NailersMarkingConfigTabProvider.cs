/*
 * Defines the CNC nailers marking tab with a fixed TAG, a localized caption shown by default as
 * position marking, and its own NailersMarking_Tab images.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    using Classes.CNC.ExportConfig;

    public class NailersMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// The TAG drops the "Provider" part of the class name; SetDefaultImages runs after both
        /// image properties are assigned.
        /// </summary>
        public NailersMarkingConfigTabProvider()
        {
            TAG = "NailersMarkingConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionNailersMarking", "Position Marking");

            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "NailersMarking_Tab";
            SetDefaultImages();
        }

        public void RefreshTabImages(AdvancedConfigVM settings)
        {
            try
            {

            }
            catch
            {
                // ignored
            }


        }
    }
}
