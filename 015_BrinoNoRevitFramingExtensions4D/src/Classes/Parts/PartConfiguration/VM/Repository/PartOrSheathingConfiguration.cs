using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Parts.PartConfiguration.VM.Repository
{
    /// <summary>
    /// The part and the sheathing configuration a wall is divided by.
    /// </summary>
    public class PartOrSheathingConfiguration
    {
        public SheathingConfigurationVM SheathingConfiguration { get; set; }

        public PartConfigurationVM PanelingConfiguration { get; set; }
    }
}
