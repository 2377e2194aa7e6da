using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.Revit.FramingExtensions4D.Frame;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A piece of a frame along one line, with the members placed on it.
    /// </summary>
    public class FrameSegment
    {
        public string UID { get; set; } = System.Guid.NewGuid().ToString();

        public FrameSide Side { get; set; }

        public ProfileCurve ProfileCurve { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return ProfileCurve?.GetBeams(doc, true) ?? new List<FamilyInstance>();
        }

        public void RemoveAllBeams(Document doc)
        {
            ProfileCurve?.RemoveAllBeams(doc);
        }
    }

    /// <summary>
    /// An upright piece of a frame: a stud line, or one at a frame's side (TMP_TAG marks those).
    /// </summary>
    public class VerticalFrameSegment : FrameSegment
    {
        public string TMP_TAG { get; set; }
    }

    public class VerticalFrameSegmentGroup
    {
        public FrameSide Side { get; set; }

        public List<VerticalFrameSegment> Segments { get; set; } = new List<VerticalFrameSegment>();
    }

    /// <summary>
    /// The members at a frame's left or right end, laid out by the end's type or custom join.
    /// </summary>
    public class EndFrameSegment : VerticalFrameSegment
    {
        public FrameEndType EndType { get; set; }

        public RotatableConnectionBase ConnectionConfig { get; set; } = new RotatableConnectionBase();

        /// <summary>
        /// The end of the wall's location line this segment frames: 0 the start, 1 the end.
        /// </summary>
        public int GetWallEnd(Wall wall)
        {
            return Side == FrameSide.Right ? 1 : 0;
        }

        public static RotatableConnectionBase PickConnectionConfigFromDefaultConfiguration(DefaultWallFrameInfo defaultWallFrame, WallJoinType wallJoinType)
        {
            return defaultWallFrame?.GetConnectionConfig(wallJoinType);
        }
    }
}
