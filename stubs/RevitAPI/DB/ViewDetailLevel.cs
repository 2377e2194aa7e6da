// Stand-in for Revit's Autodesk.Revit.DB.ViewDetailLevel: the detail level a view or a geometry request uses.
namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel
    {
        Undefined = 0,
        Coarse = 1,
        Medium = 2,
        Fine = 3
    }
}
