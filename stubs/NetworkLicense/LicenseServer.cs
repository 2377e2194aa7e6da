// Stand-in for the network licence server (the service the licence layer asks for a seat): no such server can be had, so every request is refused with the reason.
using System;

namespace NetworkLicense
{
    public class LicenseServer
    {
        public LicenseServer(string address)
        {
            Address = string.IsNullOrWhiteSpace(address) ? "localhost" : address.Trim();
        }

        public string Address { get; }

        public LicenseResponse CheckOut(string product, string feature)
        {
            return Refuse(string.Format("No network licence for '{0}' could be checked out: the licence server at {1} did not grant a seat.",
                string.IsNullOrEmpty(feature) ? product : feature, Address));
        }

        public LicenseResponse VerifyStores()
        {
            return Refuse(string.Format("The licence stores could not be verified: the licence server at {0} did not answer.", Address));
        }

        public LicenseResponse InitializeSharedStorage()
        {
            return Refuse(string.Format("The shared licence storage could not be initialized: the licence server at {0} did not answer.", Address));
        }

        private static LicenseResponse Refuse(string reason) => new LicenseResponse(false, reason);
    }
}
