/*
 * Holds a Revit UIApplication in one static field shared across the assembly.
 */
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartSheets.Classes
{
    public class CommonUiApplication
    {
        internal static UIApplication Application;
    }
}
