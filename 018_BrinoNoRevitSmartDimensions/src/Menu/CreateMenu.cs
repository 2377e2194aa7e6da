/*
 * Builds the ribbon entry for the dimension tools. It picks the ribbon tab name, sets the language
 * and number format, then fills one drop-down button with the commands in menu order, split into
 * groups by separators, and hands the panel to MenuCreator. When InitializedFromRevitStartUp is
 * set, a version check runs first. Its result picks the main button image, appends an update
 * command and stores the update address on commandUpdate. Contextual help is attached after
 * MenuCreator.Create, through the buttons it created.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;

using Ac.Revit.Menu;
using Ac.Mui.Utils;

using BrinoNo.Revit.SmartDimensions.Commands;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Revit.Extentions.Nlm;
using BrinoNo.Revit.Extentions.AppVerCheckUtils;

namespace BrinoNo.Revit.SmartDimensions.Menu
{
	class CreateMenu
	{
		/// <summary>
		/// Read only by CreateRibbon: while false, no version check runs and no update entry is
		/// added.
		/// </summary>
		public static bool InitializedFromRevitStartUp = false;

		public static void Create(UIControlledApplication application)
		{
			// The component's RibbonTabName wins unless it is null, empty or whitespace; a value
			// of " " falls back to the package's RibbonTabName.
			string ribbonTabName = !string.IsNullOrWhiteSpace(CurrentComponent.Component.Parameters.GetValue("RibbonTabName")) ? CurrentComponent.Component.Parameters.GetValue("RibbonTabName") : CurrentPackage.Package.Parameters.GetValue("RibbonTabName");

			CreateRibbon(application, ribbonTabName,
			             CurrentComponent.Component.Definition.Id, CurrentComponent.Component.DisplayName);
		}

		public static void CreateRibbon(UIControlledApplication application, string ribbonTabName, string panelId, string panelName)
		{
			// Must run before any NewCommand call, because NewCommand reads its button text from
			// Localization in the language set here.
			Culture.ResetCurrentCultureToOriginal();
			Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
			Culture.SetEnglishDecimalNumberFormat();

			// Every Command is given this assembly path so it can be tied to the command classes
			// in this file.
			string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().Location;

			Panel panel = new Panel(panelId, panelName);

			DropDownButton panelTypeButton = new DropDownButton(panelId, panelName);

			bool updateRequired = false;

			if (InitializedFromRevitStartUp)
			{
				// Empty defaults mean the version check still gets strings when the parameter read
				// below fails.
				string updateUrl = "";
				string appShortName = "";

				// Any exception while reading AppShortName is swallowed, leaving appShortName as
				// "".
				try
				{
					appShortName = CurrentComponent.Component.Parameters.GetValue("AppShortName");
				}
				catch{}

				// updateUrl is passed by ref and filled by the check; commandUpdate keeps it for
				// when the update command runs.
				updateRequired = VersionCheck.IsUpdateRequiredForCurrentBuild(appShortName, ref updateUrl, CurrentPackage.Package.Definition.Id, CurrentPackage.Package.VersionMinor, CurrentPackage.Package.Definition.VersionMajor, CurrentPackage.Package.VersionBuild);
				commandUpdate.UpdateUrl = updateUrl;
			}

			// Comes after the check, since the button image depends on updateRequired.
			CurrentComponent.SetBitmapForMainButton(panelTypeButton, updateRequired);

			panel.Items.Add(panelTypeButton);

			// Items are shown in the order they are added.
			panelTypeButton.Items.Add(NewCommand(typeof(Commands.SmartDimensions), "commandSmartDimensions", assemblyName));
			panelTypeButton.Items.Add(NewCommand(typeof(InsertDimension), "commandInsertDimension", assemblyName));
			panelTypeButton.Items.Add(new Separator());
			panelTypeButton.Items.Add(NewCommand(typeof(PreselectedWallsDimensioning), "commandPreselectedWallsDimensioning", assemblyName));
			panelTypeButton.Items.Add(NewCommand(typeof(CommandPreselectedWallsDimensioningConfiguration), "commandWallsDimensioningConfiguration", assemblyName));
			panelTypeButton.Items.Add(NewCommand(typeof(CommandSameOrientationDimensioning), "commandSameOrientationDimensioning", assemblyName));
			panelTypeButton.Items.Add(NewCommand(typeof(WallDimensioning), "commandWallDimensioning", assemblyName));
			panelTypeButton.Items.Add(new Separator());
			panelTypeButton.Items.Add(NewCommand(typeof(CommandJoinDimensions), "commandJoinDimensions", assemblyName));
			panelTypeButton.Items.Add(NewCommand(typeof(CommandChangeDimensionOffset), "commandChangeDimensionOffset", assemblyName));
			panelTypeButton.Items.Add(NewCommand(typeof(ChangeDimensionOffsetFromDimension), "commandChangeDimensionOffsetFromDimension", assemblyName));
			panelTypeButton.Items.Add(NewCommand(typeof(DimensionLevels), "commandDimensionLevels", assemblyName));
			panelTypeButton.Items.Add(new Separator());
			panelTypeButton.Items.Add(NewCommand(typeof(EHelpWeb), "commandHelp", assemblyName));

			// About is listed only when Nl.IsSingle holds for the current package.
			if (Nl.IsSingle(CurrentPackage.Package))
				panelTypeButton.Items.Add(NewCommand(typeof(About), "commandAbout", assemblyName));

			// The update entry goes last, and its text comes from VersionCheck rather than a
			// localization key.
			if (updateRequired)
				panelTypeButton.Items.Add(new Command(typeof(commandUpdate).FullName, VersionCheck.GetUpdateFunctionName(CurrentPackage.Package.Components.Count, CurrentPackage.Package.DisplayName), assemblyName, typeof(commandUpdate).FullName, null));

			MenuCreator.Create(application, panel, ribbonTabName);

			// Any exception while attaching help is swallowed, so the ribbon already created stays
			// in place.
			try
			{
				ContextualHelp contextHelp = new ContextualHelp(ContextualHelpType.Url, EHelpWeb.GetHelpURL());

				panelTypeButton.CreatedButton.SetContextualHelp(contextHelp);

				// The drop-down and each of its items share the same help target.
				IList<PushButton> panelTypeButtons = panelTypeButton.CreatedButton.GetItems();
				foreach (PushButton btn in panelTypeButtons)
					btn.SetContextualHelp(contextHelp);
			}
			catch{}
		}

		/// <summary>
		/// The type's full name serves as both the command name and its class name; textKey is
		/// resolved through Localization.
		/// </summary>
		private static Command NewCommand(System.Type commandType, string textKey, string assemblyName)
		{
			return new Command(commandType.FullName, Ac.Mui.Localization.GetString(textKey), assemblyName, commandType.FullName, null);
		}
	}
}
