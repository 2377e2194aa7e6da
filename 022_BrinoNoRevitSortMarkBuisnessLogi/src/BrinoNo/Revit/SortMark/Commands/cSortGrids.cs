/*
 * Revit command that runs the grid-sorting action of the shared Core engine and returns the
 * engine's result. Execute and the one-argument Start both end in the two-argument Start. That
 * method sets Core's static UiApp and transaction group name and the new instance's Action and
 * CalledFromCLT, then calls core.Start.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SortMark.Core;
using Ac.Mui;

namespace BrinoNo.Revit.SortMark.Commands
{
	[Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
	public class cSortGrids : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
	{

		#region "IExternalCommand"

		public Result Execute(ExternalCommandData commandData, ref string message,ElementSet elements)
		{
			return Start(commandData.Application);
		}


		#endregion

		#region "IExternalCommandAvailability"

		public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
		{
			// The command is available whatever the selection or active view.
			return true;
		}
		#endregion
		public Result Start(UIApplication UiApp) => Start(UiApp, null);
		public Result Start(UIApplication UiApp, System.Action toolSetupInjection = null)
		{
			Core.Core core = new Core.Core();
			Core.Core.UiApp = UiApp;
			core.Action = "cSortGrids";
			Core.Core.TransactionGroupName = Ac.Mui.Localization.GetString("menuItemSortGrids");

			// This is null when the command comes from Revit, and is set only when a caller passes
			// a callback.
			core.CalledFromCLT = toolSetupInjection;
			core.Start();
			return core.Result;
		}

	}
}
