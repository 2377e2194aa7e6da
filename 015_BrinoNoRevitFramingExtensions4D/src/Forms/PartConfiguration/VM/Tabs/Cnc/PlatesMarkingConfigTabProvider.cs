/*
 * Defines a CNC marking tab for plates whose TAG and caption come from the caller and which uses
 * the CNC_Mark_Tab image set.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class PlatesMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Arguments are assigned without localization; SetDefaultImages is called only after the
        /// folder and base name are set.
        /// </summary>
        public PlatesMarkingConfigTabProvider(string tagName, string displayName)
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
