// Stand-in for Revit's Autodesk.Revit.DB.Architecture.RoomTag: the tag of one room in one view.
namespace Autodesk.Revit.DB.Architecture
{
    public class RoomTag : SpatialElementTag
    {
        internal RoomTag() { SetCategoryInternal(BuiltInCategory.OST_RoomTags); }

        public ElementId TaggedLocalRoomId { get; internal set; } = ElementId.InvalidElementId;

        public Room Room => Document?.GetElement(TaggedLocalRoomId) as Room;

        internal override bool DependsOn(ElementId id) => TaggedLocalRoomId == id;
    }
}
