// Stand-in for Revit's Autodesk.Revit.UI.ContextualHelpType: where the F1 help of a ribbon item points.
namespace Autodesk.Revit.UI
{
    public enum ContextualHelpType
    {
        None = 0,
        Url = 1,
    }
}
