/*
 * Revit command that runs the Core engine's "DimensionLevels" action. Start fills a fresh Core
 * with the application, the action name and an empty parameter, runs it and returns its Result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;

namespace BrinoNo.Revit.SmartDimensions.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class DimensionLevels : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }


        public Result Start(UIApplication UiApp)
        {
            Core.Core ct = new Core.Core();
            ct.uiApp = UiApp;
            ct.action = "DimensionLevels";
            ct.actionParam = "";
            // All three fields are assigned before this call.
            ct.Start();
            return ct.Result;
        }
    }
}
