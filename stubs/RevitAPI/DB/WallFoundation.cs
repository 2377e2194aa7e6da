// Stand-in for Revit's Autodesk.Revit.DB.WallFoundation: a continuous footing under a wall.
namespace Autodesk.Revit.DB
{
    public class WallFoundation : Element
    {
        internal WallFoundation() { SetCategoryInternal(BuiltInCategory.OST_StructuralFoundation); }

        public ElementId WallId { get; internal set; } = ElementId.InvalidElementId;
    }
}
