using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// One item of a custom join layout: where and how its members stand, and their type.
    /// </summary>
    public class CustomJoinItemWithType
    {
        public JoinItemDefinition JoinItemDefinition { get; set; } = new JoinItemDefinition();

        public SerializedTypeByDepth TypeDefinition { get; set; }
    }

    /// <summary>
    /// The placement of an item: Count members, Spacing (feet) from the previous item, upright or
    /// turned 90 degrees (Rotate90) and flipped (Rotate180).
    /// </summary>
    public class JoinItemDefinition
    {
        public JoinItemPossition Position { get; set; } = JoinItemPossition.Standart;

        public bool Rotate90 { get; set; }

        public bool Rotate180 { get; set; }

        public JoinItemRotatedPositionType RotatedPosition { get; set; } = JoinItemRotatedPositionType.Center;

        public JoinItemAllignType AllignType { get; set; } = JoinItemAllignType.Standart;

        public int Count { get; set; } = 1;

        public double Spacing { get; set; }

        public bool DepthByLayer { get; set; }

        public BuildInPlaceSettings BuildInPlaceSettings { get; set; } = new BuildInPlaceSettings();
    }

    public class BuildInPlaceSettings
    {
        public bool BuildInPlace { get; set; }

        public bool LinkToConnectedWall { get; set; }
    }

    /// <summary>
    /// Where an upright item stands across the frame: on the frame line, on its centre, or on one
    /// of the two sides (1 the internal side of the join, 2 the external).
    /// </summary>
    public enum JoinItemPossition
    {
        Standart,
        Center,
        CenterSide1,
        CenterSide2,
        ExternalSide1,
        ExternalSide2,
        InternalSide1,
        InternalSide2
    }

    /// <summary>
    /// Where a turned item lies along the depth of the frame.
    /// </summary>
    public enum JoinItemRotatedPositionType
    {
        Center,
        Internal,
        External,
        Automatic,
        OutsideNearConnectedWall
    }

    /// <summary>
    /// How an item is placed against its neighbours: after the previous one (Standart), tight to
    /// it (JoinWithPrevious), or attached to the next or previous item's face.
    /// </summary>
    public enum JoinItemAllignType
    {
        Standart,
        JoinWithPrevious,
        AttachToNext,
        AttachToPrevious
    }
}
