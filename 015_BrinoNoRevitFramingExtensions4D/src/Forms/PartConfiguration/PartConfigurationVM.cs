/*
 * Adds split settings to the shared part and sheathing configuration and saves to the split parts
 * folder. InitDisplayAttributes fills the captions of each group of settings before display.
 */
using BrinoNo.Repository.Configuration;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration
{
    /// <summary>
    /// The configuration of the parts a wall layer is divided into.
    /// </summary>
    public class PartConfigurationVM : PartOrSheathingConfigurationVMBase, IXmlConfiguration, IXmlConfigurationWithPersistance<PartConfigurationVM>
    {
        /// <summary>
        /// Not touched by InitDisplayAttributes; it only carries the split settings.
        /// </summary>
        public PartSplitSettings SplitSettings { get; set; } = new PartSplitSettings();

        public void InitDisplayAttributes()
        {
            SheatingDimensionSettings.InitDisplayAttributes(true);
            SheatingLayoutSettings.InitDisplayAttributes();
            SheatingMarkSettings.InitDisplayAttributes();
            AdditionalOpeningOffsets.InitDisplayAttributes();
            // false gives the L captions and the pictures "L1" and "L2"; true, on the next line,
            // gives "V1" and "V2".
            LConnectionSettings.InitDisplayAttributes(false);
            VConnectionSettings.InitDisplayAttributes(true);
            TConnectionSettings.InitDisplayAttributes();
            FreeEndConnectionSettings.InitDisplayAttributes();
        }

        protected override string GetPathToConfigs()
        {
            // The split parts folder; SheathingConfigurationVM saves to its own folder, so the two
            // kinds of configuration stay apart.
            return GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
        }
    }
}
