/*
 * Ribbon command running the Core action "cCalculateCoordinates" through CoreStarter; its caption
 * key "menuItemCalculateCoordinates" gives the transaction group name.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SortMark.Commands
{
	[Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
	public class cCalculateCoordinates : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		/// <summary>
		/// The interface's Start passes no setup hook; callers with one call the second overload
		/// directly, and Execute goes through this one.
		/// </summary>
		public Result Start(UIApplication UiApp) => Start(UiApp, null);
		public Result Start(UIApplication UiApp, System.Action toolSetupInjection = null)
		{
			return CoreStarter.Start(UiApp, "cCalculateCoordinates", "menuItemCalculateCoordinates", toolSetupInjection);
		}
	}
}
