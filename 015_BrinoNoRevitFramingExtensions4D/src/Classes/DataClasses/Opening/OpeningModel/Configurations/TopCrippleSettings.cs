using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// How the cripples above an opening are placed: a count or a spacing, straight or diagonal.
    /// </summary>
    public class TopCrippleSettings
    {
        public double DiagonalOffset { get; set; }

        public int PanelType { get; set; }

        public bool DiagonalPlacing { get; set; }

        public bool DistributeBySpacing { get; set; }

        public bool Rotate180 { get; set; }

        public Config.SpacingType SpacingType { get; set; }

        public int StudCount { get; set; }

        public double Spacing { get; set; }

        public bool UseTrimmerFamilyForTopCripples { get; set; }
    }
}
