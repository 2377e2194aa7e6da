/*
 * Holds one internal constant short code for this namespace.
 */
namespace Sp.Agent.Permutation205Cf {
    internal static class Identifiers {
        public const string ShortCode = "205cf";
    }
}
