/*
 * Plain settings data with no logic: the two cripple blocks start as null, while the king and
 * trimmer holders are made with each instance, so their left layouts can be set without a null
 * check. The flat cripple fields keep only one spacing type, and the bottom ones have none of
 * their own.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations.TopBottomCrippleConfigs;
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// How an opening is framed: the cripples above and below it, their blocks, and the king and
    /// trimmer layouts beside it. The separate cripple fields are the older form of the blocks.
    /// </summary>
    public class DefaultOpeningFrameInfoBase
    {
        /// <summary>
        /// Null until set; a block carries its own settings and custom layout beside the flat
        /// fields below.
        /// </summary>
        public TopCrippleBlock TopCrippleBlock { get; set; }

        public BottomCrippleBlock BottomCrippleBlock { get; set; }

        public double TopCrippleDiagonalOffset { get; set; }

        public int TopCriplePanelType { get; set; }

        public bool DiagonalPlacingTopCripple { get; set; }

        public bool TopCrippleDistributeBySpacing { get; set; }

        public bool Rotate180TopCripple { get; set; }

        public Config.SpacingType CripleSpacingType { get; set; }

        public int TopCrippleStudCount { get; set; }

        public double TopCrippleStudSpacing { get; set; }

        public bool UseTrimmerFamilyForTopCripples { get; set; }

        public bool BottomCrippleDistributeBySpacing { get; set; }

        public bool Rotate180BottomCripple { get; set; }

        public int BottomCrippleStudCount { get; set; }

        public double BottomCrippleStudSpacing { get; set; }

        public bool UseTrimmerFamilyForBottomCripples { get; set; }

        /// <summary>
        /// Each holder keeps only a left layout; the other side has no field here.
        /// </summary>
        public CustomKingTypes CustomKingType { get; set; } = new CustomKingTypes();

        public CustomTrimmerTypes CustomTopTrimmerType { get; set; } = new CustomTrimmerTypes();
    }

    public class CustomKingTypes
    {
        public CustomConnectionBase CustomKingTypeLeft { get; set; }
    }

    public class CustomTrimmerTypes
    {
        public CustomConnectionBase Left { get; set; }
    }
}
