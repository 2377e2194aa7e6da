/*
 * Ribbon command for creating or editing a dynamic legend: Start hands the UI application and the
 * "LegendNew" action to a new Core, runs it, and returns Core.Result, which is still Cancelled if
 * the protected code never ran.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

using Ac.AppApi.Controllers.Interfaces;

using BrinoNo.Revit.DynamicLegend.Core;

namespace BrinoNo.Revit.DynamicLegend.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
	[Journaling(JournalingMode.UsingCommandData)]
    public class CommandLegendNew : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
	        return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
	        Core.Core run = new Core.Core
	                        {
		                        uiApp = UiApp,
		                        action = "LegendNew",
		                        actionParam = string.Empty
	                        };
                        
	        run.Start();
                        
	        return run.Result;
        }
    }
}
