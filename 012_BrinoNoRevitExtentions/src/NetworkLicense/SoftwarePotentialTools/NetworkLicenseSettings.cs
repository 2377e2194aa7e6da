using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.NetworkLicense.SoftwarePotentialTools
{
    /// <summary>
    /// Where the network licence server is asked. The address is a setting of the application
    /// domain and points at this machine unless it is configured.
    /// </summary>
    public static class NetworkLicenseSettings
    {
        public const string ServerAddressKey = "NetworkLicenseServerAddress";

        public const string DefaultServerAddress = "localhost";

        public static string ServerAddress
        {
            get => ConfigAppDomain.GetValue(ServerAddressKey, DefaultServerAddress);
            set => ConfigAppDomain.SetValue(ServerAddressKey, value);
        }
    }
}
