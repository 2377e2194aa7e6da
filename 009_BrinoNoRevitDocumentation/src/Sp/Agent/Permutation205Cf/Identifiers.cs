/*
 * Holds a single constant short code for this permutation.
 */
namespace Sp.Agent.Permutation205Cf
{
	internal static class Identifiers
	{
		public const string ShortCode = "205cf";
	}
}
