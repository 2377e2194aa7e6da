// Stand-in for Revit's Autodesk.Revit.DB.UnitSystem: metric or imperial.
namespace Autodesk.Revit.DB
{
    public enum UnitSystem
    {
        Metric = 0,
        Imperial = 1,
    }
}
