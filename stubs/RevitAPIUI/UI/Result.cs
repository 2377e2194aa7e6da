// Stand-in for Revit's Autodesk.Revit.UI.Result: what an external command or application reports back to Revit.
namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1,
    }
}
