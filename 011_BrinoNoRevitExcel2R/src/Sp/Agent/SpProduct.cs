/*
 * Holds internal vendor, product name and version string constants.
 */
namespace Sp.Agent {
    internal static class SpProduct {
        public const string Vendor = "PELRELIA";
        public const string Name = "TOOLS 4 BIM";
        public const string Version = "2022";
    }
}
