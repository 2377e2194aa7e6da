// Stand-in for Revit's Autodesk.Revit.DB.SetComparisonResult: how two geometric sets relate (used by the Intersect methods).
namespace Autodesk.Revit.DB
{
    public enum SetComparisonResult
    {
        Disjoint = 8,
        Overlap = 16,
        Subset = 32,
        Superset = 64,
        Equal = 128
    }
}
