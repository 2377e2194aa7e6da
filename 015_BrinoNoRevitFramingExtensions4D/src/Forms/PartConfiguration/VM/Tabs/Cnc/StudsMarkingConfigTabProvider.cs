/*
 * Defines a CNC marking tab for studs whose TAG and caption come from the caller and which reuses
 * the MembraneNailing_Tab image set.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.OperationProfileInfo;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class StudsMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Caller strings are stored unlocalized; SetDefaultImages is called only after
        /// BaseImagePath and BaseImageName are set.
        /// </summary>
        public StudsMarkingConfigTabProvider(string tagName, string displayName)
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
