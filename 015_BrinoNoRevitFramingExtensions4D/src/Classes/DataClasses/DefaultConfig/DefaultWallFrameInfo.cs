using BrinoNo.Revit.FramingExtensions4D.FramingJoins;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A frame configuration: the defaults new frames take.
    /// </summary>
    public class FrameConfigurationInfo
    {
        public DefaultWallFrameInfo DefaultWallFrame { get; set; } = new DefaultWallFrameInfo();
    }

    /// <summary>
    /// How a wall frame's ends are framed for each way its wall meets a neighbour, and its T joins.
    /// </summary>
    public class DefaultWallFrameInfo
    {
        public FrameEndType FreeEndType { get; set; }

        public RotatableConnectionBase FreeEndConnectionConfig { get; set; } = new RotatableConnectionBase();

        public FrameEndType LJoinType { get; set; }

        public RotatableConnectionBase LJoinConnectionConfig { get; set; } = new RotatableConnectionBase();

        public FrameEndType LJoinButtType { get; set; }

        public RotatableConnectionBase LJoinButtConnectionConfig { get; set; } = new RotatableConnectionBase();

        public TJoinType TJoinType { get; set; }

        public RotatableConnectionBase TConnectionConfig { get; set; } = new RotatableConnectionBase();

        public FrameEndType GetFrameEndType(WallJoinType wallJoinType)
        {
            switch (wallJoinType)
            {
                case WallJoinType.LJoin: return LJoinType;
                case WallJoinType.LJoinButt: return LJoinButtType;
                default: return FreeEndType;
            }
        }

        public void SetFrameEndType(WallJoinType wallJoinType, FrameEndType endType)
        {
            switch (wallJoinType)
            {
                case WallJoinType.LJoin: LJoinType = endType; break;
                case WallJoinType.LJoinButt: LJoinButtType = endType; break;
                case WallJoinType.FreeEnd: FreeEndType = endType; break;
            }
        }

        /// <summary>
        /// The settings of the end for the join type; null for a T join, whose settings are
        /// TConnectionConfig.
        /// </summary>
        public RotatableConnectionBase GetConnectionConfig(WallJoinType wallJoinType)
        {
            switch (wallJoinType)
            {
                case WallJoinType.FreeEnd: return FreeEndConnectionConfig;
                case WallJoinType.LJoin: return LJoinConnectionConfig;
                case WallJoinType.LJoinButt: return LJoinButtConnectionConfig;
                default: return null;
            }
        }
    }
}
