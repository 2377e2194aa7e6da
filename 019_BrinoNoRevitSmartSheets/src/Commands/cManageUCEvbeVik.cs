/*
 * Runs the Core dispatcher with action "cManageUCT4R", which Core routes to ManageUCEvbeVik in
 * "Extentions" mode. The command is always available and returns the Result left by the Core run.
 */
using BrinoNo.Global;
using BrinoNo.Revit.SmartSheets.Commands;
using BrinoNo.Revit.SmartSheets.Core;
using BrinoNo.Revit.SmartSheets.Forms;
using BrinoNo.Revit.SmartSheets.Forms.UserControls;
using BrinoNo.Utilities;
using BrinoNo.Utilities.DataGridViewUtils;
using Ac.AppApi.Controllers.Interfaces;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Ac.Mui;
using Ac.Mui.Utils;
using cL = Ac.Mui.Localization;

namespace BrinoNo.Revit.SmartSheets.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cManageUCEvbeVik : IExternalCommand, IExternalCommandAvailability, ISmartRevitAppWithResult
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
            Core.Core.uiApp = UiApp;
            core.action = "cManageUCT4R";
            // This localized name becomes the name of the single transaction that StartProtected
            // opens for the whole run.
            Core.Core.TransactionGroupName = cL.GetString("miT4RExtentions");
            core.actionParam = "";
            core.Start();
            return core.Result;
        }
    }
}
