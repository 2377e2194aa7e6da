using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>
    /// Where another wall meets this frame in a T: the members framed on the centre segment, laid
    /// out by the join's type or custom join.
    /// </summary>
    public class TJoinInfo
    {
        public TJoinType JoinType { get; set; }

        public RotatableConnectionBase ConnectionConfig { get; set; } = new RotatableConnectionBase();

        public VerticalFrameSegment CenterSegment { get; set; }

        public string ConnectorWallUID { get; set; }

        public Wall GetConnectorWall(Document doc)
        {
            return CollectorUtils.GetElement(doc, ConnectorWallUID) as Wall;
        }
    }
}
