using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations.TopBottomCrippleConfigs
{
    /// <summary>
    /// The cripples above an opening: their placement and the layout of each cripple block.
    /// </summary>
    public class TopCrippleBlock
    {
        public TopCrippleSettings Settings { get; set; }

        public CustomConnectionBase CustomConnection { get; set; }
    }

    public class BottomCrippleBlock
    {
        public BottomCrippleSettings Settings { get; set; }

        public CustomConnectionBase CustomConnection { get; set; }
    }

    /// <summary>
    /// How the cripples below an opening are placed.
    /// </summary>
    public class BottomCrippleSettings
    {
        public bool DistributeBySpacing { get; set; }

        public bool Rotate180First { get; set; }

        public int StudCount { get; set; }

        public double Spacing { get; set; }

        public Config.SpacingType SpacingType { get; set; }

        public bool UseTrimmerFamilyForTopCripples { get; set; }
    }
}
