/*
 * Defines a CNC marking tab for frames whose TAG and caption come from the caller and which uses
 * the CNC_Mark_Tab image set.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class FrameMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// The arguments are assigned as given, without localization; the image folder and base
        /// name are set before SetDefaultImages is called.
        /// </summary>
        public FrameMarkingConfigTabProvider(string tagName, string displayName)
        {
            this.TAG = tagName;
            DisplayName = displayName;
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "CNC_Mark_Tab";
            SetDefaultImages();
        }






        public void RefreshTabImages(MarkingConfigVM settings)
        {
            try
            {






            }
            catch { }
        }
    }
}
