/*
 * Opens the help page through HttpLinkLauncher; GetHelpURL is also called by the About command, by
 * Core and by the ribbon's contextual help.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Ac.AppApi.Controllers.Interfaces;
using Ac.Gui.Controls;

using Ac.Mui.Utils;

namespace BrinoNo.Revit.DynamicLegend.Commands
{
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class CommandHelp : IExternalCommand, ISmartRevitAppWithResult
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		public Result Start(UIApplication UiApp)
		{
			HttpLinkLauncher.OpenLink(GetHelpURL());
				
			return Result.Succeeded;
		}

		public static string GetHelpURL()
		{
			// A non-null EHelpUrl component parameter wins, even if it is empty; only a null value
			// falls back to the built-in address.
			if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
				return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
			
			return "http://www.vendor.example/products/dynamic-legend/e-help";
		}
	}
}
