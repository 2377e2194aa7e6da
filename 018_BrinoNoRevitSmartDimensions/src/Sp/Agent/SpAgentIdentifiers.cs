/*
 * Compile-time constants for the product's vendor, name and version, plus a separate short-code
 * identifier.
 */
using System;

namespace Sp.Agent
{
	internal static class SpProduct
	{
		public const string Vendor = "PELRELIA";

		public const string Name = "TOOLS 4 BIM";

		public const string Version = "2022";
	}
}
namespace Sp.Agent.Permutation205Cf
{
	internal static class Identifiers
	{
		public const string ShortCode = "205cf";
	}
}
