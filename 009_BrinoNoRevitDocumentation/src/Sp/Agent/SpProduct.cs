/*
 * Constant vendor, product name and version strings for the Sp.Agent product.
 */
namespace Sp.Agent
{
	internal static class SpProduct
	{
		public const string Vendor = "Fabrikam Software";

		public const string Name = "TOOLS 4 BIM";

		public const string Version = "2022";
	}
}
