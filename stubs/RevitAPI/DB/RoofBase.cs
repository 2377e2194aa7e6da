// Stand-in for Revit's Autodesk.Revit.DB.RoofBase: the base of roofs.
namespace Autodesk.Revit.DB
{
    public class RoofBase : HostObject
    {
        internal RoofBase() { SetCategoryInternal(BuiltInCategory.OST_Roofs); }
    }
}
