using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Revit.Extentions;
using Autodesk.Revit.DB;

namespace Sp.Agent
{
	static class SpProduct
	{
		public const string Vendor = "PELRELIA";
		public const string Name = "TOOLS 4 BIM";
		public const string Version = "2022";
	}
}

namespace Sp.Agent.Permutation205Cf
{
	static class Identifiers
	{
		public const string ShortCode = "205cf";
	}
}
