// Stand-in for Revit's Autodesk.Revit.UI.TaskDialog: the dialog is printed instead of waiting for a click; it closes at once.
using System;

namespace Autodesk.Revit.UI
{
    public class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine("TaskDialog [{0}] {1}", title, mainInstruction);
            return TaskDialogResult.Close;
        }
    }
}
