/*
 * Hands the application to a new Hellper's SelectAllSameOrientationWallsInlevel and then reports
 * success.
 */
using Ac.Mui;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using BrinoNo.Revit.SmartDimensions.Core;
using BrinoNo.Revit.SmartDimensions.Common;

namespace BrinoNo.Revit.SmartDimensions.ExternalCommands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CommandSameOrientationDimensioning
    {
        public static Result SameOrientationDimensioning(Autodesk.Revit.UI.UIApplication uiApp, ref string message, ElementSet elements)
        {
            Hellper h = new Hellper();
            h.SelectAllSameOrientationWallsInlevel(uiApp);

            // No message is set and elements is never read; an exception from the helper
            // propagates instead of producing a Failed result.
            return Result.Succeeded;
        }
    }
}
