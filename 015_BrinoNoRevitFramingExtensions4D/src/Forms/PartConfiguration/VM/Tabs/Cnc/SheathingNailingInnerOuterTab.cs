/*
 * Defines three CNC sheathing nailing tabs that share the CNC_Nailing_Tab1 image set and also set
 * a group box caption. CncNailingTab uses a fixed localization key. The interior and exterior tabs
 * receive their localization keys and fallback text from the caller and differ only in TAG.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Text;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    /// <summary>
    /// Has no RefreshTabImages method, unlike the interior and exterior tabs.
    /// </summary>
    public class CncNailingTab : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// DisplayName and GroupBoxDisplayName both come from the globalCaptionSheathingCncNailing
        /// key, so the tab and its group box show the same text.
        /// </summary>
        public CncNailingTab()
        {
            this.TAG = "CncNailingTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSheathingCncNailing","");
            GroupBoxDisplayName = FramingLocalizationUtils.GetString("globalCaptionSheathingCncNailing","");
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "CNC_Nailing_Tab1";
            SetDefaultImages();
        }
    }






    /// <summary>
    /// The caller chooses the tab and group box captions; only the TAG "InteriorSheatingNailingTab"
    /// is fixed.
    /// </summary>
    public class InteriorSheatingNailingTab : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// Each code is paired with its default text for FramingLocalizationUtils.GetString, so the
        /// caption can differ from the group box name; SetDefaultImages comes last.
        /// </summary>
        public InteriorSheatingNailingTab(string displayNameMlCode, string displayNameDefault, string groupBoxNameMlCode, string groupBoxNameDefault )
        {
            this.TAG = "InteriorSheatingNailingTab";
            DisplayName = FramingLocalizationUtils.GetString(displayNameMlCode, displayNameDefault);
            GroupBoxDisplayName = FramingLocalizationUtils.GetString(groupBoxNameMlCode, groupBoxNameDefault);
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "CNC_Nailing_Tab1";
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






    /// <summary>
    /// The caller chooses the captions as for the interior tab; only the TAG
    /// "ExteriorSheatingNailingTab" differs.
    /// </summary>
    public class ExteriorSheatingNailingTab : MouseMoveChangeImageTabBase
    {

        /// <summary>
        /// The same four-argument localization as the interior tab; the image folder and base name
        /// are set before SetDefaultImages.
        /// </summary>
        public ExteriorSheatingNailingTab(string displayNameMlCode, string displayNameDefault, string groupBoxNameMlCode, string groupBoxNameDefault)
        {
            this.TAG = "ExteriorSheatingNailingTab";
            DisplayName = FramingLocalizationUtils.GetString(displayNameMlCode, displayNameDefault);
            GroupBoxDisplayName = FramingLocalizationUtils.GetString(groupBoxNameMlCode, groupBoxNameDefault);
            BaseImagePath = "pack://application:,,,/BrinoNo.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "CNC_Nailing_Tab1";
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
