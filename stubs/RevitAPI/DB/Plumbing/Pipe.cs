// Stand-in for Revit's Autodesk.Revit.DB.Plumbing.Pipe: a pipe along its location curve.
namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : MEPCurve
    {
        internal Pipe() { SetCategoryInternal(BuiltInCategory.OST_PipeCurves); }
    }
}
