// Stand-in for Revit's Autodesk.Revit.DB.DisplayUnit: whether a document shows imperial or metric units.
namespace Autodesk.Revit.DB
{
    public enum DisplayUnit
    {
        IMPERIAL = 0,
        METRIC = 1,
    }
}
