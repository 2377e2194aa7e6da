/*
 * Revit application entry point that, at startup, resets the culture, refuses to load with Failed
 * when the package and software check fails, selects the interface language with English as
 * fallback, and builds the ribbon menu; shutdown does nothing.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

using BrinoNo.Revit.DynamicLegend.Menu;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Revit.Extentions.Nlm;

namespace BrinoNo.Revit.DynamicLegend.Applications
{
	[Regeneration(RegenerationOption.Manual)]
	[Transaction(TransactionMode.Manual)]
	public class StartUp : IExternalApplication
	{
		public Autodesk.Revit.UI.Result OnStartup(UIControlledApplication application)
		{
			Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
			
			if (!CheckCurrentPackageAndSoftware.Check() )
				return Autodesk.Revit.UI.Result.Failed;
			
			Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
			// Set before Create so that the ribbon builder runs its update check.
			CreateMenu.InitializedFromRevitStartUp = true;
			
			CreateMenu.Create(application);

			return Autodesk.Revit.UI.Result.Succeeded;
		}

		public Autodesk.Revit.UI.Result OnShutdown(UIControlledApplication application)
		{
			return Autodesk.Revit.UI.Result.Succeeded;
		}
	}
}
