// Stand-in for Revit's Autodesk.Revit.DB.Architecture.Stairs: a stair, whose runs depend on it.
namespace Autodesk.Revit.DB.Architecture
{
    public class Stairs : Element
    {
        internal Stairs() { SetCategoryInternal(BuiltInCategory.OST_Stairs); }
    }
}
