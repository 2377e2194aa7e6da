/*
 * Revit command that dimensions walls that are already selected. Execute forwards the UI
 * application to Start, which builds a new Core, sets its uiApp, this action and an empty
 * actionParam, runs it and returns the Core's Result.
 */
using Ac.AppApi.Controllers.Interfaces;
using Ac.Gui.Controls;
using BrinoNo.Revit.SmartDimensions.Core;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartDimensions.Commands
{
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	public class PreselectedWallsDimensioning : IExternalCommand, ISmartRevitAppWithResult
	{
		public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{
			return Start(commandData.Application);
		}
		public Result Start(UIApplication UiApp)
		{
            BrinoNo.Revit.SmartDimensions.Core.Core smartDim = new BrinoNo.Revit.SmartDimensions.Core.Core();
            smartDim.uiApp = UiApp;
            smartDim.action = "PreselectedWallsDimensioning";
            smartDim.actionParam = "";
            smartDim.Start();
            // Result is read after Start returns, so it reports the finished run.
            return smartDim.Result;
		}
	}
}
