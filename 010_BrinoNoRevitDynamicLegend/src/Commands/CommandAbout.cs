/*
 * Shows the product's About dialog: Execute forwards to Start, which prepares the app domain with
 * language, product resources and help address, restores the culture, picks the language with
 * English as fallback, and hands the localised about text and licence-button setting to
 * Manager.ShowAboutInfo.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using BrinoNo.Utilities.AppDomainUtils;

using Ac.AppApi.Controllers.Interfaces;
using Ac.Products;
using Ac.Products.Licence;

using BrinoNo.Revit.Extentions.Licencing;
using Ac.Mui.Utils;

namespace BrinoNo.Revit.DynamicLegend.Commands
{
    [Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class CommandAbout : IExternalCommand, ISmartRevitAppWithResult
    {
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		public Result Start(UIApplication UiApp)
		{
			// The current language is passed in before it is re-read below, so InitAppDomain
			// receives the value left by startup or an earlier command.
			ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Properties.Resources.ApplicationData_ProductDOC2, Properties.Resources.ApplicationData_SubProductDOC2, CommandHelp.GetHelpURL());
			Culture.ResetCurrentCultureToOriginal();
			Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
			string aboutText = Ac.Mui.Localization.GetString("labelAboutText");
			Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, aboutText, LicencingManager.ShowLicButton);

			// Cancelled is returned in every case, including after the dialog closes.
			return Autodesk.Revit.UI.Result.Cancelled;
		}
	}
}
