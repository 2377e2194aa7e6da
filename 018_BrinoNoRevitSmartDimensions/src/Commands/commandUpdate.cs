/*
 * Revit command that opens the product's update page with the link launcher. It uses the current
 * component's "UpdateUrl" parameter when that is present and falls back to the built-in default
 * address otherwise.
 */
using Ac.AppApi.Controllers.Interfaces;
using Ac.Gui.Controls;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartDimensions.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual), JournalingAttribute(JournalingMode.UsingCommandData)]
    public class commandUpdate : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// This default is used only when the component parameter comes back null; it is public
        /// static and writable, so other code can replace it.
        /// </summary>
        public static string UpdateUrl = "http://www.quickdim-vendor.example/Quick-Dimensions-download-page/";

        public Result Start(UIApplication UiApp)
        {
            // The parameter is read twice, once for the test and once to open it. An empty string
            // is not null, so it would be passed on to the launcher.
            if (CurrentComponent.Component.Parameters.GetValue("UpdateUrl") != null)
            {
                HttpLinkLauncher.OpenLink(CurrentComponent.Component.Parameters.GetValue("UpdateUrl"));
            }
            else
            {
                HttpLinkLauncher.OpenLink(UpdateUrl);
            }
            // Succeeded is returned whichever address was opened.
            return Result.Succeeded;

        }
    }
}
