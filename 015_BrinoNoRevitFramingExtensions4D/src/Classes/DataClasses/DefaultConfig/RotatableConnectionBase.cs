using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The settings of a frame end or T join: the upright member type (this entry), the type of
    /// turned members, the side stud offsets, and the custom layout once the join is custom.
    /// </summary>
    public class RotatableConnectionBase : CommonTypeInfoBase
    {
        public CommonTypeInfoBase NonRotatableType { get; set; } = new CommonTypeInfoBase();

        public double SideStudOffset { get; set; }

        public double SideStudOffsetSecond { get; set; }

        public bool BuildInPlace { get; set; }

        public bool LinkToWall { get; set; }

        public FrameEndType ConnectionJoinType { get; set; }

        public CustomConnectionBase CustomConnection { get; set; }

        public FrameJoinSplitData FrameJoinSpitInfo { get; set; }
    }
}
