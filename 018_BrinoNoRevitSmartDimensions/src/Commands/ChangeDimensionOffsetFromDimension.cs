/*
 * Revit command that hands its work to the shared Core engine. Start builds a Core, gives it the
 * application, the action name and an empty parameter, runs it and returns the Result the Core
 * holds afterwards.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartDimensions.Core;
using Ac.AppApi.Controllers.Interfaces;


namespace BrinoNo.Revit.SmartDimensions.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class ChangeDimensionOffsetFromDimension : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }


        public Result Start(UIApplication UiApp)
        {

            Core.Core ct = new Core.Core();
            ct.uiApp = UiApp;
            // This action string is the only value that differs between the Core-based commands,
            // so it alone selects which work Core runs.
            ct.action = "ChangeDimensionOffsetFromDimension";
            ct.actionParam = "";
            ct.Start();
            return ct.Result;
        }

    }
}
