/*
 * Revit command that hands a help address to HttpLinkLauncher.OpenLink and always reports success.
 * It runs from Revit's command entry through Execute, or from other app code through Start. The
 * address is the current component's configured help address, then its EHelpUrl parameter, then a
 * built-in default.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;

namespace BrinoNo.Revit.SortMark.Commands
{
	[Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
	public class cEHelp : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
	{

		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}
		public Result Start(UIApplication UiApp)
		{
			Ac.Gui.Controls.HttpLinkLauncher.OpenLink(GetHelpURL());
			return Result.Succeeded;
		}
		public static string GetHelpURL()
		{

			// A null, empty or whitespace-only configured address counts as unset, so the
			// parameter is tried next.
			if(!string.IsNullOrWhiteSpace(Utilities.AppDomainUtils.ConfigAppDomain.GetHelpAdress(CurrentComponent.Component)))
			{
				return Utilities.AppDomainUtils.ConfigAppDomain.GetHelpAdress(CurrentComponent.Component);
			}
			else if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null) 
					return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
			else			
				return "http://www.vendor.example/products/evbevik/sort-mark/e-help";

		}
    }
}
