// Stand-in for Revit's Autodesk.Revit.DB.FillPatternTarget: whether a fill pattern is a drafting or a model pattern.
namespace Autodesk.Revit.DB
{
    public enum FillPatternTarget
    {
        Drafting = 0,
        Model = 1
    }
}
