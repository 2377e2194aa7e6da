// Stand-in for the network licence server's answer to one request: granted or not, and why.
namespace NetworkLicense
{
    public class LicenseResponse
    {
        public LicenseResponse(bool granted, string reason)
        {
            Granted = granted;
            Reason = reason ?? string.Empty;
        }

        public bool Granted { get; }

        public string Reason { get; }
    }
}
