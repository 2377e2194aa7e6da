// Stand-in for Revit's Autodesk.Revit.DB.Ceiling: a ceiling slab.
namespace Autodesk.Revit.DB
{
    public class Ceiling : CeilingAndFloor
    {
        internal Ceiling() { SetCategoryInternal(BuiltInCategory.OST_Ceilings); }
    }
}
