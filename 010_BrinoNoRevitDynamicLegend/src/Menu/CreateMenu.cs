/*
 * Builds the product's ribbon drop-down at Revit startup. Create takes the tab name from the
 * component's RibbonTabName parameter and falls back to the package's. CreateRibbon fills a panel
 * with one drop-down of commands. It adds About only when Nl.IsSingle holds for the package, and
 * an update command only when the version check asks for one. It then registers the panel and
 * attaches the help address as contextual help to the button and every item.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;

using Ac.Revit.Menu;
using Ac.Mui.Utils;

using BrinoNo.Revit.DynamicLegend.Commands;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Revit.Extentions.Nlm;
using System;
using Ac.Products;
using BrinoNo.Revit.Extentions.AppVerCheckUtils;

namespace BrinoNo.Revit.DynamicLegend.Menu
{
	class CreateMenu
	{
		/// <summary>
		/// Set by StartUp before Create; only then is the version check run and
		/// commandUpdate.UpdateUrl written.
		/// </summary>
		public static bool InitializedFromRevitStartUp = false;
		
		public static void Create(Autodesk.Revit.UI.UIControlledApplication application)
		{
			// A blank or whitespace component value falls back to the package's RibbonTabName.
			string panelTypeMenuCaption = !string.IsNullOrWhiteSpace(CurrentComponent.Component.Parameters.GetValue("RibbonTabName")) ? CurrentComponent.Component.Parameters.GetValue("RibbonTabName") : CurrentPackage.Package.Parameters.GetValue("RibbonTabName");
			
			CreateRibbon(application, panelTypeMenuCaption,
			             CurrentComponent.Component.Definition.Id, CurrentComponent.Component.DisplayName);
		}

		// Ribbon menu actions started from Revit start.
		public static void CreateRibbon(UIControlledApplication application, string ribbonTabName, string panelId, string panelName)
		{
			Culture.ResetCurrentCultureToOriginal();
			Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
			Culture.SetEnglishDecimalNumberFormat();
			
			// Each command is registered against this assembly's path and its own full type name.
			string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().Location;
			
			Panel panel = new Panel(panelId, panelName);
			
			DropDownButton panelTypeButton = new DropDownButton(panelId, panelName);

			bool updateRequired = false;
			
			if (InitializedFromRevitStartUp)
			{
				string UpdateUrl = "";
				string appShortName = "";
				
				try
				{
					// A failed lookup leaves appShortName empty, and the check still runs.
					appShortName = CurrentComponent.Component.Parameters.GetValue("AppShortName");
				}
				catch{}
				
				// Also fills UpdateUrl through ref; it is copied to commandUpdate even when no
				// update is required.
				updateRequired = VersionCheck.IsUpdateRequiredForCurrentBuild(appShortName, ref UpdateUrl, CurrentPackage.Package.Definition.Id, CurrentPackage.Package.VersionMinor, CurrentPackage.Package.Definition.VersionMajor, CurrentPackage.Package.VersionBuild);
				commandUpdate.UpdateUrl = UpdateUrl;
			}
			
			// The main button image reflects whether an update is required.
			CurrentComponent.SetBitmapForMainButton(panelTypeButton, updateRequired);

			panel.Items.Add(panelTypeButton);

			// Item order here is the drop-down order: load tags, separator, the three legend
			// commands, separator, help, then the optional About and update items.
			panelTypeButton.Items.Add(new Command(typeof(CommandLoadExampleTags).FullName, Ac.Mui.Localization.GetString("commandLoadExampleTags"), assemblyName, typeof(CommandLoadExampleTags).FullName, null));
			panelTypeButton.Items.Add(new Separator());
			panelTypeButton.Items.Add(new Command(typeof(CommandLegendNew).FullName, Ac.Mui.Localization.GetString("commandCreateEditDynamicLegend"), assemblyName, typeof(CommandLegendNew).FullName, null));
			panelTypeButton.Items.Add(new Command(typeof(CommandLegendNewPreselect).FullName, Ac.Mui.Localization.GetString("commandCreateDynamicLegendPreselectedTypes"), assemblyName, typeof(CommandLegendNewPreselect).FullName, null));
			panelTypeButton.Items.Add(new Command(typeof(CommandLegendUpdate).FullName, Ac.Mui.Localization.GetString("commandLegendUpdate"), assemblyName, typeof(CommandLegendUpdate).FullName, null));
			panelTypeButton.Items.Add(new Separator());
			panelTypeButton.Items.Add(new Command(typeof(CommandHelp).FullName, Ac.Mui.Localization.GetString("commandHelp"), assemblyName, typeof(CommandHelp).FullName, Properties.Resources.icon_16x16_Help));
			
			if (Nl.IsSingle(CurrentPackage.Package))
				panelTypeButton.Items.Add(new Command(typeof(CommandAbout).FullName, Ac.Mui.Localization.GetString("commandAbout"), assemblyName, typeof(CommandAbout).FullName, Properties.Resources.icon_16x16_about1));
			
			if (updateRequired)
				panelTypeButton.Items.Add(new Command(typeof(commandUpdate).FullName, VersionCheck.GetUpdateFunctionName(CurrentPackage.Package.Components.Count, CurrentPackage.Package.DisplayName), assemblyName, typeof(commandUpdate).FullName, Properties.Resources.RecommendedUpdate));


			// CreatedButton is read after this call, so contextual help can only be attached
			// afterwards.
			MenuCreator.Create(application, panel, ribbonTabName);
			
			// Set help URL for the main button and each of its items
			try
			{
				ContextualHelp contextHelp = new ContextualHelp(ContextualHelpType.Url, CommandHelp.GetHelpURL());

				panelTypeButton.CreatedButton.SetContextualHelp(contextHelp);

				IList<PushButton> panelTypeButtons = panelTypeButton.CreatedButton.GetItems();
				foreach (PushButton btn in panelTypeButtons)
					btn.SetContextualHelp(contextHelp);
			}
			catch{}
		}

	}
}
