/*
 * Shows the add-in's About box and returns Cancelled after it, both from the ribbon through
 * Execute and for callers using Start.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Utilities.AppDomainUtils;
using Ac.Mui.Utils;
using Ac.Products.Licence;

namespace BrinoNo.Revit.SortMark.Commands
{
	[Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
	public class cAbout : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		public Result Start(UIApplication UiApp)
		{
			ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Properties.Resources.ApplicationData_ProductDOC2, Properties.Resources.ApplicationData_SubProductDOC2, cEHelp.GetHelpURL());
			// Culture and language are set after the app domain and before GetString, so the about
			// text is fetched in the chosen language, with "en" passed as the default.
			Culture.ResetCurrentCultureToOriginal();
			Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
			string aboutText = Ac.Mui.Localization.GetString("labelAboutText");
			Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, aboutText, LicencingManager.ShowLicButton);
			return Result.Cancelled;
		}
	}
}
