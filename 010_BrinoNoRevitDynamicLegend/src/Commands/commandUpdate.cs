/*
 * Opens the download page for a newer build. The address comes from the component's "UpdateUrl"
 * parameter when it is set, otherwise from the static UpdateUrl field, which the ribbon builder
 * fills from the version check.
 */
using Ac.AppApi.Controllers.Interfaces;

using Ac.Gui.Controls;

using ThisAssembly = BrinoNo.Revit.DynamicLegend;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

namespace BrinoNo.Revit.DynamicLegend.Commands
{
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class commandUpdate : IExternalCommand, ISmartRevitAppWithResult
	{
		/// <summary>
		/// Written by CreateMenu.CreateRibbon only when the menu is built at Revit startup; until
		/// then it keeps this default.
		/// </summary>
		public static string UpdateUrl = "http://www.vendor.example/dynamic-legend/download/";
		
		public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		public Result Start(UIApplication UiApp)
		{
			HttpLinkLauncher.OpenLink(GetUpdateURL());

			return Result.Succeeded;
		}

		public static string GetUpdateURL()
		{
			if (CurrentComponent.Component.Parameters.GetValue("UpdateUrl") != null)
				return CurrentComponent.Component.Parameters.GetValue("UpdateUrl");
			
			return UpdateUrl;
		}
	}
}
