/*
 * Defines a CNC marking tab for CLT panels whose TAG and caption come from the caller, with images
 * taken from the shared CNC tab folder.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class CltPanelsMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Both strings are stored as given, so any localization happens in the caller;
        /// SetDefaultImages is called only after the folder and base name are set.
        /// </summary>
        public CltPanelsMarkingConfigTabProvider(string tagName, string displayName)
        {
            this.TAG = tagName;
            DisplayName = displayName;
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "MembraneNailing_Tab";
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
