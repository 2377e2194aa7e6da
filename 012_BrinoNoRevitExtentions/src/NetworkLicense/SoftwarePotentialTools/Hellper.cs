using System;
using global::NetworkLicense;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.NetworkLicense.SoftwarePotentialTools
{
    /// <summary>
    /// Asks the network licence server for a seat before a protected tool runs. A refused request
    /// keeps the tool from running and hands the server's reason to the message callback.
    /// </summary>
    public static class Hellper
    {
        public static string LastRefusal { get; private set; }

        public static void LaunchProtectedToolNL(Action startMethod, Action<string> showMessage)
        {
            LaunchProtectedToolNL(() =>
            {
                startMethod?.Invoke();
                return true;
            }, showMessage);
        }

        public static bool LaunchProtectedToolNL(Func<bool> startMethod, Action<string> showMessage)
        {
            LicenseResponse response = Server().CheckOut(ConfigAppDomain.GetComponentName(), ConfigAppDomain.GetActiveFunction());
            if (!response.Granted)
            {
                Refused(response, showMessage);
                return false;
            }
            return startMethod != null && startMethod();
        }

        public static bool VerifyStoresInitializedNL()
        {
            LicenseResponse response = Server().VerifyStores();
            if (!response.Granted)
                LastRefusal = response.Reason;
            return response.Granted;
        }

        public static bool InitializeSharedLicenseStorageNL()
        {
            LicenseResponse response = Server().InitializeSharedStorage();
            if (!response.Granted)
                LastRefusal = response.Reason;
            return response.Granted;
        }

        internal static LicenseServer Server() => new LicenseServer(NetworkLicenseSettings.ServerAddress);

        private static void Refused(LicenseResponse response, Action<string> showMessage)
        {
            LastRefusal = response.Reason;
            showMessage?.Invoke(response.Reason);
        }
    }
}
