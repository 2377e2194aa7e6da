/*
 * Runs one legend action chosen by a string key. A command sets uiApp and action, calls Start,
 * then reads Result. Start passes StartWithProtection to the licensing manager. The protected path
 * resets culture and language, prepares the app domain, resolves the legend family names and the
 * unit-specific library folder, stops with a message in family documents, and dispatches the key
 * to one of four Execute methods. The load-tags action loads both families from the library inside
 * one transaction and reports what happened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using BrinoNo.Utilities;
using BrinoNo.Revit.DynamicLegend.Commands;
using BrinoNo.Revit.Extentions.Common;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Revit.Extentions.Nlm;

using Ac.Mui.Utils;

namespace BrinoNo.Revit.DynamicLegend.Core
{
	// Main class, called from commands.
	// Put in your Core all things related to UI, like messages and pieces of code that are not executable.
	class Core
	{
		/// <summary>
		/// Cancelled until StartProtected runs, then Failed until a branch sets Succeeded, so an
		/// unmatched action key ends as Failed.
		/// </summary>
		public Result Result = Result.Cancelled;
		public UIApplication uiApp;
		public string message = string.Empty;
		public ElementSet elements;
		/// <summary>
		/// One of "LoadExampleTags", "LegendNew", "LegendNewPreselect" or "LegendUpdate", compared
		/// case-sensitively in the switch.
		/// </summary>
		public string action;
		public string actionParam;

		/// <summary>
		/// Family names without extension; ".rfa" is appended when loading, and both names are
		/// passed to Legend.
		/// </summary>
		public string LegendFamilyNameShort;
		public string LegendDetailItemName;
		public string FormProgressTitle;
		
		private string _libraryLocation;

		/// <summary>
		/// Runs the requested action under licence protection.
		/// </summary>
		public void Start()
		{
			// Result changes only if LaunchProtectedTool invokes the callback.
			LicencingManager.LaunchProtectedTool(StartWithProtection);
		}
		
		/// <summary>
		/// Executes functions under protection
		/// </summary>
		public void StartWithProtection()
		{
			StartProtected();
		}

		/// <summary>
		/// Executes functions under protection
		/// </summary>
		public void StartProtected()
		{
			// Culture is reset, the language is chosen and English number formatting is applied
			// before any localised string or number is produced.
			Culture.ResetCurrentCultureToOriginal();
			Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
			Culture.SetEnglishDecimalNumberFormat();
			ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Properties.Resources.ApplicationData_ProductDOC2, Properties.Resources.ApplicationData_SubProductDOC2, CommandHelp.GetHelpURL(), CurrentComponent.Component.DisplayName);

			Result = Autodesk.Revit.UI.Result.Failed;
			
			FormProgressTitle = CurrentComponent.Component.DisplayName;

			string commonApplicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			// Unit-based defaults are set first so the component parameters below can override
			// each name; a null parameter keeps the default.
			SetDefaultNames();
			
			string lfn = CurrentComponent.Component.Parameters.GetValue("LegendFamilyNameShort");
			if (lfn != null)
				LegendFamilyNameShort = lfn;
			
			string ldn = CurrentComponent.Component.Parameters.GetValue("LegendDetailItemName");
			if (ldn != null)
				LegendDetailItemName = ldn;

			DisplayUnit displayUnits = uiApp.ActiveUIDocument.Document.DisplayUnitSystem;
			// The library folder depends on the document's display units and starts from the
			// installed component's library location, which is null when there is no installed
			// component.
			string libLocation = LibraryUtilities.GetInstalledLibraryLocation(CurrentComponent.InstalledComponent?.LibraryLocation);
			_libraryLocation = LibraryUtilities.GetLibraryLocation(displayUnits, libLocation, true);
			
			// Family documents get message014 and report Succeeded without running any action.
			if (uiApp.ActiveUIDocument.Document.IsFamilyDocument)
			{
				UtilitiesDynamicLegend.ShowMessage("message014");
				Result = Autodesk.Revit.UI.Result.Succeeded;
				return;
			}

			Nl.ResetTimer(CurrentPackage.Package);

			// Each case stores its method's Result; every Execute method here returns Succeeded.
			switch (action)
			{
				case "LoadExampleTags":
					Result = ExecuteLoadExampleTags();
					break;
				case "LegendNew":
					Result = ExecuteLegendNew();
					break;
				case "LegendNewPreselect":
					Result = ExecuteLegendNewPreselect();
					break;
				case "LegendUpdate":
					Result = ExecuteLegendUpdate();
					break;
			}
		}

		/// <summary>
		/// Sets names for legend family tag and legend family detail item components for metric and imperial units
		/// </summary>
		private void SetDefaultNames()
		{
			// Any other display unit value leaves both names null unless component parameters
			// supply them.
			switch (uiApp.ActiveUIDocument.Document.DisplayUnitSystem)
			{
				case DisplayUnit.METRIC:
					LegendFamilyNameShort = "M_SM_Legend Parameter Text";
					LegendDetailItemName = "M_SM_Legend Component Dimension";
					break;
				case DisplayUnit.IMPERIAL:
					LegendFamilyNameShort = "I_SM_Legend Parameter Text";
					LegendDetailItemName = "I_SM_Legend Component Dimension";
					break;
			}
		}

		/// <summary>
		/// Creates new legend or updates already created one by drawing tags and rectangle named legend.
		/// </summary>
		private Autodesk.Revit.UI.Result ExecuteLegendNew()
		{
			Legend legend = new Legend();
			// Uses full data extraction; the Partial argument is the only difference from
			// ExecuteLegendNewPreselect.
			legend.Proceed(uiApp, LegendFamilyNameShort, LegendDetailItemName, Legend.DataExtractionType.Full, false, true);

			return Autodesk.Revit.UI.Result.Succeeded;
		}

		private Autodesk.Revit.UI.Result ExecuteLegendNewPreselect()
		{
			Legend legend = new Legend();
			legend.Proceed(uiApp, LegendFamilyNameShort, LegendDetailItemName, Legend.DataExtractionType.Partial, false, true);

			return Autodesk.Revit.UI.Result.Succeeded;
		}
		
		/// <summary>
		/// Updates legends by family symbols
		/// </summary>
		private Autodesk.Revit.UI.Result ExecuteLegendUpdate()
		{
			Legend legend = new Legend();
			legend.Update(uiApp, LegendFamilyNameShort, LegendDetailItemName);
			return Autodesk.Revit.UI.Result.Succeeded;
		}

		/// <summary>
		/// Loads tags dynamic legend component and dynamic legend parameter text to revit project.
		/// </summary>
		/// <returns>Result of function execution.</returns>
		private Result ExecuteLoadExampleTags()
		{
			// One transaction wraps both family loads, so they commit together after the report is
			// shown.
			Transaction trans = new Transaction(uiApp.ActiveUIDocument.Document);
			trans.Start(Ac.Mui.Localization.GetString("commandLoadExampleTags"));

			// Example: in a metric document the detail item file is "M_SM_Legend Component
			// Dimension.rfa", appended directly to _libraryLocation.
			string ldi = LegendDetailItemName + ".rfa";
			string lfn = LegendFamilyNameShort + ".rfa";

			Dictionary<string, string> neededComponents = new Dictionary<string, string>();
			string message = "";

			FamilyLoader.LoadFamilyResult tagResult1 = FamilyLoader.LoadFamilyResult.Unknown;
			FamilyLoader.LoadFamilyResult tagResult2 = FamilyLoader.LoadFamilyResult.Unknown;
			ElementClassFilter familyFilter = new ElementClassFilter(typeof(Family));
			FilteredElementCollector collector = new FilteredElementCollector(uiApp.ActiveUIDocument.Document);

			IEnumerator iterator = collector.WherePasses(familyFilter).GetEnumerator();

			// These record whether a family matching each legend name existed before loading,
			// which decides the message for each family.
			bool original1IsLoaded = false;
			Dictionary<string, bool> secondaryComponents1IsLoaded = new Dictionary<string, bool>();

			bool original2IsLoaded = false;
			Dictionary<string, bool> secondaryComponents2IsLoaded = new Dictionary<string, bool>();

			while (iterator.MoveNext())
			{
				Family family = iterator.Current as Family;

				if (StringUtils.CompareByLeft(family.Name, LegendDetailItemName))
					original1IsLoaded = true;
				if (neededComponents.ContainsKey(family.Name))
					secondaryComponents1IsLoaded[family.Name] = true;

				if (StringUtils.CompareByLeft(family.Name, LegendFamilyNameShort))
					original2IsLoaded = true;
				if (neededComponents.ContainsKey(family.Name))
					secondaryComponents2IsLoaded[family.Name] = true;
			}
			iterator = null;

			FamilyLoader.LoadFamily(uiApp, _libraryLocation + ldi, false, ref tagResult1);

			// Loaded with the family already present gives message015, Loaded with a new family
			// gives message016, AlreadyExistsOrRevitFailed with the family present stays silent,
			// and every other outcome gives message017.
			if (tagResult1 == FamilyLoader.LoadFamilyResult.Loaded && original1IsLoaded)
				message += Ac.Mui.Localization.GetString("message015", LegendDetailItemName, _libraryLocation + ldi);
			else if (tagResult1 == FamilyLoader.LoadFamilyResult.Loaded)
				message += Ac.Mui.Localization.GetString("message016", LegendDetailItemName, _libraryLocation + ldi);
			else if (!(tagResult1 == FamilyLoader.LoadFamilyResult.AlreadyExistsOrRevitFailed && original1IsLoaded))
				message += Ac.Mui.Localization.GetString("message017", LegendDetailItemName, _libraryLocation + ldi);

			FamilyLoader.LoadFamily(uiApp, _libraryLocation + lfn, false, ref tagResult2);

			if (tagResult2 == FamilyLoader.LoadFamilyResult.Loaded && original2IsLoaded)
				message += Ac.Mui.Localization.GetString("message015", LegendFamilyNameShort, _libraryLocation + lfn);
			else if (tagResult2 == FamilyLoader.LoadFamilyResult.Loaded)
				message += Ac.Mui.Localization.GetString("message016", LegendFamilyNameShort, _libraryLocation + lfn);
			else if (!(tagResult2 == FamilyLoader.LoadFamilyResult.AlreadyExistsOrRevitFailed && original2IsLoaded))
				message += Ac.Mui.Localization.GetString("message017", LegendFamilyNameShort, _libraryLocation + lfn);

			// Messages from both loads are concatenated and shown once; nothing is shown when
			// neither load produced text.
			if (!string.IsNullOrEmpty(message))
				UtilitiesDynamicLegend.ShowText(message);

			// Committed even when a load reported failure, and the method returns Succeeded
			// regardless.
			trans.Commit();

			return Autodesk.Revit.UI.Result.Succeeded;
		}
	}
}
