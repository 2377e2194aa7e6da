using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

using Ac.AppApi.Controllers.Interfaces;

using BrinoNo.Revit.DynamicLegend.Core;

namespace BrinoNo.Revit.DynamicLegend.Commands
{
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	[Journaling(JournalingMode.UsingCommandData)]
	public class CommandLegendUpdate : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
	        return Start(commandData.Application);
        }

        /// <summary>
        /// Checks for changes between created legend tags and the revit project state, if any changes are found the program regenerates legends.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
	        // Runs Core with the "LegendUpdate" action. Execute and direct Start calls share this
	        // path, and Core's Result is what Revit receives.
	        Core.Core run = new Core.Core
	                        {
		                        uiApp = UiApp,
		                        action = "LegendUpdate",
		                        actionParam = string.Empty
	                        };
                        
	        run.Start();
                        
	        return run.Result;
        }
    }
}
