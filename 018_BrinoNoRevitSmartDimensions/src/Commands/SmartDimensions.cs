/*
 * Revit command that opens the smart dimensions settings. Execute forwards the UI application to
 * Start, which builds a new Core, sets its uiApp, this action and an empty actionParam, runs it
 * and returns the Core's Result.
 */
using Ac.AppApi.Controllers.Interfaces;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartDimensions.Commands
{
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class SmartDimensions : IExternalCommand, ISmartRevitAppWithResult
	{
		public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
		{
			return Start(commandData.Application);
		}
		public Result Start(UIApplication UiApp)
		{
            BrinoNo.Revit.SmartDimensions.Core.Core smartDim = new BrinoNo.Revit.SmartDimensions.Core.Core();
            smartDim.uiApp = UiApp;
            smartDim.action = "OpenSmartDimensionsSettings";
            smartDim.actionParam = "";
            smartDim.Start();
            return smartDim.Result;
		}
	}
}
