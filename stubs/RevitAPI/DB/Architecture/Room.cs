// Stand-in for Revit's Autodesk.Revit.DB.Architecture.Room: a room bounded on its level, with volume and unbounded height.
namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
        internal Room() { SetCategoryInternal(BuiltInCategory.OST_Rooms); }

        public double UnboundedHeight => UnboundedHeightInternal;

        public double Volume => Area * UnboundedHeightInternal;

        public bool IsPointInRoom(XYZ point) => ContainsPoint(point, false);
    }
}
