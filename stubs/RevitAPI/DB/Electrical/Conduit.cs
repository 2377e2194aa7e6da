// Stand-in for Revit's Autodesk.Revit.DB.Electrical.Conduit: a conduit run along its location curve.
namespace Autodesk.Revit.DB.Electrical
{
    public class Conduit : MEPCurve
    {
        internal Conduit() { SetCategoryInternal(BuiltInCategory.OST_Conduit); }
    }
}
