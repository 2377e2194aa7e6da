/*
 * Describes the same legend commands for a dockable menu. CreateDocableAplicationMenus sets the
 * language with English fallback and returns two groups: Library with the load-tags command, and
 * Create and Modify with the new, preselect and update legend commands. Each item names this
 * assembly and the command's full type name.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using Ac.AppApi.Models.Menu;
using Ac.AppApi.Controllers.Interfaces;

using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Revit.DynamicLegend.Commands;

namespace BrinoNo.Revit.DynamicLegend.Menu
{
	public class DocableAppLauncher : IDocableMenuCreator
	{
		public DocableAppLauncher()
		{
		}
		
		/// <summary>
		/// Help and About are not included here, unlike the ribbon drop-down.
		/// </summary>
		public DocableMenu CreateDocableAplicationMenus(UIApplication uiApp)
		{
			// Only the language is set here; the culture is not reset as it is on the ribbon path.
			Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
			string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().Location;

			DocableMenu menu = new DocableMenu();

			// LIBRARY
			var mLoadExampleTags = new DockableMenuItem(
				typeof(CommandLoadExampleTags).FullName, 
				Ac.Mui.Localization.GetString("commandLoadExampleTags"), 
				assemblyName, 
				typeof(CommandLoadExampleTags).FullName, 
				null);
				
			// Group captions come from localised labels, and items keep their insertion order.
			DocableMenuGroup mgLibrary = new DocableMenuGroup();
			mgLibrary.Definition.Text = Ac.Mui.Localization.GetString("labelLibrary");
			mgLibrary.MenuItems.Add(mLoadExampleTags);

			menu.MenuGroups.Add(mgLibrary);
			
			// CREATION AND MODIFYING
			var mCreateEditDynamicLegend = new DockableMenuItem(
				typeof(CommandLegendNew).FullName, 
				Ac.Mui.Localization.GetString("commandCreateEditDynamicLegend"), 
				assemblyName, 
				typeof(CommandLegendNew).FullName, 
				null);
				
			var mCreateDynamicLegend = new DockableMenuItem(
				typeof(CommandLegendNewPreselect).FullName, 
				Ac.Mui.Localization.GetString("commandCreateDynamicLegendPreselectedTypes"), 
				assemblyName, 
				typeof(CommandLegendNewPreselect).FullName, 
				null);
				
			var mUpdateLegendByTypes = new DockableMenuItem(
				typeof(CommandLegendUpdate).FullName, 
				Ac.Mui.Localization.GetString("commandLegendUpdate"), 
				assemblyName, 
				typeof(CommandLegendUpdate).FullName, 
				null);
			
			
			// Item order is create or edit, preselected types, then update.
			DocableMenuGroup mgCreateModify = new DocableMenuGroup();
			mgCreateModify.Definition.Text = Ac.Mui.Localization.GetString("labelCreateModify");
			
			mgCreateModify.MenuItems.Add(mCreateEditDynamicLegend);
			mgCreateModify.MenuItems.Add(mCreateDynamicLegend);
			mgCreateModify.MenuItems.Add(mUpdateLegendByTypes);

			menu.MenuGroups.Add(mgCreateModify);
			
			return menu;
		}
	}
}
