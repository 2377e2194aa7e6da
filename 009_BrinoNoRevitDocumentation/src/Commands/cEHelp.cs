/*
 * Revit command that opens the help address held in Resources.EHelpUrl through HttpLinkLauncher
 * and reports Succeeded once the launcher returns.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Gui.Controls;
using BrinoNo.Revit.Documentation.Properties;


namespace BrinoNo.Revit.Documentation.Commands
{
    /// <summary>
    /// Revit external command that opens the online help
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cEHelp : Autodesk.Revit.UI.IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            HttpLinkLauncher.OpenLink(GetHelpUrl());
            return Result.Succeeded;
        }

        /// <summary>
        /// Static, so the address can be read without a command instance; Execute obtains it the
        /// same way.
        /// </summary>
        public static string GetHelpUrl()
        {
            return Resources.EHelpUrl;
        }


    }
}
