// Stand-in for Revit's Autodesk.Revit.UI.TaskDialogResult: the button that closed a task dialog.
namespace Autodesk.Revit.UI
{
    public enum TaskDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
        Retry = 4,
        Yes = 6,
        No = 7,
        Close = 8,
    }
}
