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
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so any model
    /// change must run inside a transaction the command's own code opens.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CommandChangeDimensionOffset : IExternalCommand, ISmartRevitAppWithResult
    {

      
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }


        public Result Start(UIApplication UiApp)
        {

            Core.Core ct = new Core.Core();
            ct.uiApp = UiApp;
            ct.action = "ChangeDimensionOffset";
            ct.actionParam = "";
            ct.Start();
            return ct.Result;
        }
       
    }
}
