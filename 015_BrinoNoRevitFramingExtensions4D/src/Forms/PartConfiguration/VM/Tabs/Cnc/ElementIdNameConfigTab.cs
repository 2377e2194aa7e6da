/*
 * Defines two CNC identification tabs with the same TAG, caption and image set.
 * ElementIdNameConfigTab takes sheathing settings for RefreshTabImages, and ElementNamingConfigTab
 * takes advanced settings.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    using Classes.CNC.ExportConfig;

    public class ElementIdNameConfigTab : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Caption comes from FramingLocalizationUtils under the globalCaptionElementIdentification
        /// key, with English fallback text; SetDefaultImages is called after both image properties
        /// are set.
        /// </summary>
        public ElementIdNameConfigTab()
        {
            this.TAG = "ElementIdNameConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionElementIdentification","Element Identification");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "CNC_Mark_Tab";
            SetDefaultImages();
        }



        



        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
            try
            {

              


            }
            catch { }
        }
    }




    /// <summary>
    /// Shares TAG "ElementIdNameConfigTab" with the class above, so a lookup by TAG alone matches
    /// either tab.
    /// </summary>
    public class ElementNamingConfigTab : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Same caption key, folder and base image name as ElementIdNameConfigTab; SetDefaultImages
        /// again comes last.
        /// </summary>
        public ElementNamingConfigTab()
        {
            this.TAG = "ElementIdNameConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionElementIdentification","Element Identification");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "CNC_Mark_Tab";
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
