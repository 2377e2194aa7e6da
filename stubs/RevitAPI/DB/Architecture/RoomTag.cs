// Stand-in for Revit's Autodesk.Revit.DB.Architecture.RoomTag: a tag of a room drawn in a view.
namespace Autodesk.Revit.DB.Architecture
{
    public class RoomTag : Element
    {
        internal RoomTag() { SetCategoryInternal(BuiltInCategory.OST_RoomTags); }

        public ElementId RoomId { get; internal set; } = ElementId.InvalidElementId;
    }
}
