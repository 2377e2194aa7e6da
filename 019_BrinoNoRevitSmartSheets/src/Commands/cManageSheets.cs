/*
 * Ribbon command that runs the shared Core with the "cManageSheets" action. Execute passes its
 * application to Start.
 */
using Ac.AppApi.Controllers.Interfaces;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using cL = Ac.Mui.Localization;

namespace BrinoNo.Revit.SmartSheets.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cManageSheets : IExternalCommand, IExternalCommandAvailability, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
        public Result Start(UIApplication UiApp)
        {
            Core.Core core = new Core.Core();
            // uiApp and TransactionGroupName are static on Core and shared, so each run sets them
            // again before Start.
            Core.Core.uiApp = UiApp;
            core.action = "cManageSheets";
            // The transaction group is named from the localized "miManageSheets" text.
            Core.Core.TransactionGroupName = cL.GetString("miManageSheets");
            core.actionParam = "";
            core.Start();
            return core.Result;
        }
    }
}
