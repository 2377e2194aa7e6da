/*
 * Static facade over network licensing: storage setup and checks go to Hellper, dialogs open
 * modally, and protected tools launch through Hellper with ShowMSG as the callback, so helper
 * messages appear as exclamation message boxes.
 */
namespace BrinoNo.Revit.Extentions.Licencing
{
    using System;
    using System.Windows.Forms;

    using BrinoNo.Revit.Extentions.Utilities;
    using BrinoNo.Revit.NetworkLicense.SoftwarePotentialTools;
    using BrinoNo.Revit.NetworkLicense.SoftwarePotentialTools.Forms;

    public static class LicencingManager
    {
        /// <summary>
        /// False until a caller sets it.
        /// </summary>
        public static bool ShowLicButton = false;

        public static bool? ShowNetworkLicenceConfigurationDialog()
        {
            var dialog = new ConfigurationDialog();
            // Returns the dialog's nullable result unchanged, so callers must handle null as well
            // as true and false.
            return dialog.ShowDialog();
        }

        public static void CheckInitalized()
        {
            Hellper.VerifyStoresInitializedNL();
        }

        public static void InitalizeSharedStorage()
        {
            Hellper.InitializeSharedLicenseStorageNL();

        }

        public static void ShowCheckOutDialog()
        {
            new CheckoutDialog().ShowDialog();
        }

        public static void ShowMSG(string message)
        {
            MessageBoxUtilities.ShowMessage1(message, MessageBoxIcon.Exclamation, true, false);

        }

        public static void LaunchProtectedTool(Action startMethod)
        {
            Hellper.LaunchProtectedToolNL(startMethod, ShowMSG);
        }

        public static void ReleaseNetworkLicense()
        {
        }

        /// <summary>
        /// Unlike LaunchProtectedTool, returns the helper's boolean result to the caller.
        /// </summary>
        public static bool LaunchProtectedToolFunction(Func<bool> startMethod)
        {
            return Hellper.LaunchProtectedToolNL(startMethod, ShowMSG);
        }

     
    }
}
