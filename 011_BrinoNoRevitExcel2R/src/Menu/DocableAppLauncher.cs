/*
 * Builds the dockable-menu form of the commands, using the same command type names, assembly path
 * and localized labels as the ribbon. It returns up to three groups in order: create/modify with
 * the create and update commands, settings with the tooltip on and off commands, and help with
 * help and about.
 */
using Ac.AppApi.Controllers.Interfaces;
using Ac.AppApi.Models.Menu;
using Ac.Mui;
using BrinoNo.Revit.Excel2R.Commands;
using BrinoNo.Revit.Excel2R.Properties;
using BrinoNo.Utilities.AppDomainUtils;


using BrinoNo.Revit.Extentions.AppVerCheckUtils;

namespace BrinoNo.Revit.Excel2R.Menu
{
    public class DocableAppLauncher : IDocableMenuCreator
    {
        /// <summary>
        /// Language is set from config with "en" as the default before any label is read, so every
        /// item text uses the same language.
        /// </summary>
        public DocableMenu CreateDocableAplicationMenus(Autodesk.Revit.UI.UIApplication uiApp)
        {
            Localization.Language = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
            string thisAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            var docableMenu = new DocableMenu();

            // Each item's id and command class are the command's full type name, paired with this
            // assembly's location.
            var createMenuItem = new DockableMenuItem(typeof(CommandExcel2R).FullName,
                Localization.GetString("commandExcel2Revit"), thisAssemblyPath,
                typeof(CommandExcel2R).FullName, Resources.E2R_16x16);

            var updateMenuItem = new DockableMenuItem(typeof(CommandExcel2RUpdate).FullName,
                Localization.GetString("commandExcel2RevitUpdate"), thisAssemblyPath,
                typeof(CommandExcel2RUpdate).FullName,
                Resources.E2R_16x16);

            var createMenuGroup = new DocableMenuGroup();
            // Group headings pass a literal English text as the second argument alongside the
            // resource key.
            createMenuGroup.Definition.Text = Localization.GetString("labelCreateModify", "Create/Modify");
            createMenuGroup.MenuItems.Add(createMenuItem);
            createMenuGroup.MenuItems.Add(updateMenuItem);

            docableMenu.MenuGroups.Add(createMenuGroup);

            // The settings group reads the same flag as the ribbon, so both menus show or omit the
            // tooltip commands together.
            if (Menu.CreateMenu._toolTipOn)
            {
                var toolTipsOnMenuItem = new DockableMenuItem(typeof(CommandToolTipOn).FullName,
                    Localization.GetString("commandToolTipOn"), thisAssemblyPath,
                    typeof(CommandToolTipOn).FullName, Resources.E2R_16x16);

                var toolTipsOffMenuItem = new DockableMenuItem(typeof(CommandToolTipOff).FullName,
                    Localization.GetString("commandToolTipOff"), thisAssemblyPath,
                    typeof(CommandToolTipOff).FullName,
                    Resources.E2R_16x16);

                var optionsGroup = new DocableMenuGroup();
                optionsGroup.Definition.Text = Localization.GetString("labelSettings", "Settings");
                optionsGroup.MenuItems.Add(toolTipsOnMenuItem);
                optionsGroup.MenuItems.Add(toolTipsOffMenuItem);
                docableMenu.MenuGroups.Add(optionsGroup);
            }

            var helpMenuItem = new DockableMenuItem(typeof(CommandEHelp).FullName,
                Localization.GetString("commandEHelp"), thisAssemblyPath,
                typeof(CommandEHelp).FullName,
                Resources.icon_16x16_help);

            // Unlike the ribbon, this menu always includes the about item and offers no update
            // item.
            var aboutMenuItem = new DockableMenuItem(typeof(CommandAbout).FullName,
                Localization.GetString("commandAboutUs"), thisAssemblyPath,
                typeof(CommandAbout).FullName,
                Resources.icon_16x16_about11);

            // The help group is added last, after the optional settings group.
            var helpGroup = new DocableMenuGroup();
            helpGroup.Definition.Text = Localization.GetString("labelHelp", "Help");
            helpGroup.MenuItems.Add(helpMenuItem);
            helpGroup.MenuItems.Add(aboutMenuItem);
            docableMenu.MenuGroups.Add(helpGroup);


            return docableMenu;
        }
    }
}
