using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.Classes
{
    /// <summary>
    /// A probe point and the room or space found at it (null when it hit none).
    /// </summary>
    public class ZaltezaCheckPointRoom
    {
        public XYZ CheckPoint;
        public SpatialElement SpatialElement;

        public ZaltezaCheckPointRoom(XYZ checkPoint, SpatialElement spatialElement)
        {
            this.CheckPoint = checkPoint;
            this.SpatialElement = spatialElement;
        }
    }
}
