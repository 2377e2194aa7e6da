using BrinoNo.Repository.Configuration;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration
{
    /// <summary>
    /// The configuration of the sheets the inner and the outer sheathing of a wall are laid in.
    /// </summary>
    public class SheathingConfigurationVM : PartOrSheathingConfigurationVMBase, IXmlConfiguration, IXmlConfigurationWithPersistance<SheathingConfigurationVM>
    {
        protected override string GetPathToConfigs()
        {
            return GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath();
        }
    }
}
