using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.SmartDimensions.Common;
using BrinoNo.Revit.SmartDimensions.ExternalCommands;
using Ac.Mui;
using Ac.Products;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.Extentions.Nlm;
using BrinoNo.Revit.SmartDimensions.Menu;
using Ac.Gui;
namespace BrinoNo.Revit.SmartDimensions.Applications
{
	/// <summary>
	/// External application for the SmartDimensions addon.
	/// </summary>
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	public class StartUp : IExternalApplication
	{
		/// <summary>
		/// Called when the application is being executed.
		/// </summary>
		/// <param name="application">The application controller.</param>
		/// <returns>The result of the application execution.</returns>
		public Result OnStartup(UIControlledApplication application)
		{
			// Put the thread culture back to its original state before any licence or language
			// work, so earlier changes by the host or other add-ins do not leak into startup.
			Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

			// When the package and software check fails, no menu is built and the add-in reports a
			// failed startup.
			if (!CheckCurrentPackageAndSoftware.Check())
			{
				return Result.Failed;
			}

			// Falls back to English when no desired language is configured.
			Ac.Mui.Localization.Language = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");

			// Set before Create so menu creation knows it runs from host startup.
			CreateMenu.InitializedFromRevitStartUp = true;
			CreateMenu.Create(application);

			return Result.Succeeded;
		}

		public Result OnShutdown(
			UIControlledApplication application
		)
		{
			return Result.Succeeded;
		}
	}
}
