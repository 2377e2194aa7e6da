/*
 * Opens or returns the help page address. It uses the component parameter "EHelpUrl" when that has
 * a value, and a fixed fallback address otherwise.
 */
using Ac.Gui.Controls;

namespace BrinoNo.Revit.SmartDimensions.Common
{
    /// <summary>
    /// Utilities for the app
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Help
        /// </summary>
        public static void GetHelp()
        {         
            // Only a null parameter value selects the fallback. GetHelp and GetHelpUrl repeat the
            // same rule and the same fallback, so a change to one must be made in both.
            if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
            {
                HttpLinkLauncher.OpenLink(CurrentComponent.Component.Parameters.GetValue("EHelpUrl"));
            }
            else
            {
                HttpLinkLauncher.OpenLink("http://www.help.example/Quick-Dimensions-E-Help-001/");
            }
        }


        /// <summary>
        /// Get the web path to the wiki page
        /// </summary>
        /// <returns></returns>
        public static string GetHelpUrl()
        {
            if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
            {
                return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
            }

            return "http://www.help.example/Quick-Dimensions-E-Help-001/";
        }
    }
}
