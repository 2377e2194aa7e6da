// Stand-in for Revit's Autodesk.Revit.DB.Part: a piece of a divided element (or of a divided part); its geometry is given when the part is made.
namespace Autodesk.Revit.DB
{
    public class Part : Element
    {
        internal Part() { SetCategoryInternal(BuiltInCategory.OST_Parts); }

        internal ElementId SourceElementId { get; set; } = ElementId.InvalidElementId;
    }
}
