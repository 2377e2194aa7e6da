// Stand-in for Revit's Autodesk.Revit.DB.Structure.Truss: a truss along its location curve.
namespace Autodesk.Revit.DB.Structure
{
    public class Truss : Element
    {
        internal Truss() { SetCategoryInternal(BuiltInCategory.OST_StructuralTruss); }
    }
}
