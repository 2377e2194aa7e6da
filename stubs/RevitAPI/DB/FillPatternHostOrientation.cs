// Stand-in for Revit's Autodesk.Revit.DB.FillPatternHostOrientation: how a fill pattern is oriented in its host.
namespace Autodesk.Revit.DB
{
    public enum FillPatternHostOrientation
    {
        ToView = 0,
    }
}
