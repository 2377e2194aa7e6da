/*
 * Defines a CNC marking tab for details whose TAG and caption come from the caller and which
 * reuses the membrane nailing image set.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class DetailsMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Unlike the fixed-caption tabs, nothing here is localized; SetDefaultImages runs last,
        /// after BaseImagePath and BaseImageName are assigned.
        /// </summary>
        public DetailsMarkingConfigTabProvider(string tagName, string displayName)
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
