/*
 * Builds the Revit ribbon: one panel holding a drop-down button whose items launch the commands,
 * with localized labels, tooltips and contextual help. Create resolves the tab name and the panel
 * identity from component and package parameters. CreateRibbon then assembles the items, creates
 * the Revit controls and decorates the resulting push buttons. When called from startup it also
 * runs a version check, whose result changes the main button bitmap, adds an update item and
 * rewrites CommandUpdate.UpdateUrl.
 */
using System;
using Autodesk.Revit.UI;
using Ac.Mui;
using BrinoNo.Revit.Excel2R.Commands;
using BrinoNo.Revit.Excel2R.Properties;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Revit.Extentions.AppVerCheckUtils;

namespace BrinoNo.Revit.Excel2R.Menu
{
    internal class CreateMenu
    {
        /// <summary>
        /// Set by StartUp before Create; CreateRibbon runs the version check only when this is
        /// true.
        /// </summary>
        public static bool InitializedFromRevitStartUp = false;
        static bool _appStoreInstall = false;
        /// <summary>
        /// Shared with DocableAppLauncher: when true, both menus include the tooltip on and off
        /// commands.
        /// </summary>
        internal static bool _toolTipOn = true;

        public static void Create(UIControlledApplication application)
        {
            // The component's RibbonTabName parameter is used unless it is null or whitespace; in
            // that case the package's value is taken as is.
            string ribbonTabName = !string.IsNullOrWhiteSpace(CurrentComponent.Component.Parameters.GetValue("RibbonTabName")) ? CurrentComponent.Component.Parameters.GetValue("RibbonTabName") : CurrentPackage.Package.Parameters.GetValue("RibbonTabName");
            CreateRibbon(application, ribbonTabName, CurrentComponent.Component.Definition.Id,
                CurrentComponent.Component.DisplayName);
        }

        public static void CreateRibbon(UIControlledApplication application, string ribbonTabName, string panelId, string panelName)
        {
            Localization.Language = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
            string thisAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;

            Ac.Revit.Menu.Panel createTablesPanel = null; 
              
            createTablesPanel = new Ac.Revit.Menu.Panel(panelId, panelName);
            // A single ContextualHelp pointing at GetHelpURL is shared by the main button and
            // every item after creation.
            ContextualHelp panelContextualHelp = new ContextualHelp(ContextualHelpType.Url,
                CommandEHelp.GetHelpURL());
          
            Ac.Revit.Menu.DropDownButton createTablesDropDownButton = new Ac.Revit.Menu.DropDownButton(panelId, panelName);
            createTablesDropDownButton.LargeImage = BrinoNo.Revit.Excel2R.Properties.Resources.E2R_32x32;

            bool showAsFunction = false;

            if (InitializedFromRevitStartUp)
            {
                // Starts empty. The version check receives it by reference, and whatever it holds
                // afterwards becomes CommandUpdate.UpdateUrl.
                string newstUpdatePath = "";
                string appname = "";
                // A failure reading AppShortName is ignored, and the check then runs with an empty
                // name.
                try
                {
                    appname = CurrentComponent.Component.Parameters.GetValue("AppShortName");
                }
                catch
                {

                }
                // The check receives the app name, the panel id and the package version parts. A
                // true result both switches the main button bitmap and adds the update item.
                showAsFunction =
                    BrinoNo.Revit.Extentions.AppVerCheckUtils.VersionCheck.IsUpdateRequiredForCurrentBuild(
                        appname, ref newstUpdatePath,
                        panelId, CurrentPackage.Package.VersionMinor, CurrentPackage.Package.Definition.VersionMajor, CurrentPackage.Package.VersionBuild);
                
                CommandUpdate.UpdateUrl = newstUpdatePath;
            }
            
            CurrentComponent.SetBitmapForMainButton(createTablesDropDownButton, showAsFunction);
            
            createTablesPanel.Items.Add(createTablesDropDownButton);
            

            #region buttons
            createTablesDropDownButton.Items.Add(new Ac.Revit.Menu.Command(typeof(CommandExcel2R).FullName, Localization.GetString("commandExcel2Revit"), thisAssemblyPath, typeof(CommandExcel2R).FullName, Properties.Resources.E2R_16x16));
            createTablesDropDownButton.Items.Add(new Ac.Revit.Menu.Separator());
            createTablesDropDownButton.Items.Add(new Ac.Revit.Menu.Command(typeof(CommandExcel2RUpdate).FullName, Localization.GetString("commandExcel2RevitUpdate"), thisAssemblyPath, typeof(CommandExcel2RUpdate).FullName, Properties.Resources.E2R_16x16));
            createTablesDropDownButton.Items.Add(new Ac.Revit.Menu.Separator());
            
            // The tooltip items and their separator appear only while _toolTipOn is true.
            if (_toolTipOn)
            {
                createTablesDropDownButton.Items.Add(new Ac.Revit.Menu.Command(typeof(CommandToolTipOn).FullName, Localization.GetString("commandToolTipOn"), thisAssemblyPath, typeof(CommandToolTipOn).FullName, Properties.Resources.E2R_16x16));
                createTablesDropDownButton.Items.Add(new Ac.Revit.Menu.Command(typeof(CommandToolTipOff).FullName, Localization.GetString("commandToolTipOff"), thisAssemblyPath, typeof(CommandToolTipOff).FullName, Properties.Resources.E2R_16x16));
                createTablesDropDownButton.Items.Add(new Ac.Revit.Menu.Separator());
            }

            createTablesDropDownButton.Items.Add(new Ac.Revit.Menu.Command(typeof(CommandEHelp).FullName, Localization.GetString("commandEHelp"), thisAssemblyPath, typeof(CommandEHelp).FullName, Resources.icon_16x16_help));
            // The about item is added only when Nl.IsSingle reports the package as single.
            if (Extentions.Nlm.Nl.IsSingle(CurrentPackage.Package))
            {
                createTablesDropDownButton.Items.Add(new Ac.Revit.Menu.Command(typeof(CommandAbout).FullName, Localization.GetString("commandAboutUs"), thisAssemblyPath, typeof(CommandAbout).FullName, Resources.icon_16x16_about11));
            }

            if (showAsFunction)
            {
                createTablesDropDownButton.Items.Add(new Ac.Revit.Menu.Command(typeof(CommandUpdate).FullName,
                    VersionCheck.GetUpdateFunctionName(CurrentPackage.Package.Components.Count, CurrentPackage.Package.DisplayName), thisAssemblyPath,
                    typeof(CommandUpdate).FullName, Properties.Resources.RecommendedUpdate));
            }
            #endregion

            // CreatedButton and its items are read only after MenuCreator.Create has built the
            // ribbon controls.
            Ac.Revit.Menu.MenuCreator.Create(application, createTablesPanel, ribbonTabName);
            createTablesDropDownButton.CreatedButton.SetContextualHelp(panelContextualHelp);
            var pushButtons = createTablesDropDownButton.CreatedButton.GetItems();
            // Items are matched by Name against the commands' full type names, the same strings
            // given as each Command's first argument. Only the create and tooltip-on items get
            // tooltips, but every item gets the contextual help.
            foreach (var pushButton in pushButtons)
            {
                if (pushButton.Name == typeof(CommandToolTipOn).FullName)
                {
                    pushButton.ToolTip = Localization.GetString("tooltipTTOn");
                }
                if (pushButton.Name == typeof(CommandExcel2R).FullName)
                {
                    pushButton.ToolTip = Localization.GetString("tooltipCreateTables");
                }
                pushButton.SetContextualHelp(panelContextualHelp);
            }
        }
    }
}
