/*
 * Repository over the "Truss Member Mark" folder under the workshop and dimensioning root;
 * GetRepository builds a new instance on each call.
 */
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark;
using System.IO;

namespace BrinoNo.Revit.FramingExtensions4D.TrussRT
{
	/// <summary>
	/// The truss member mark configurations of the configuration root.
	/// </summary>
	public class TrussMemberMarkRepository : GenericRepository<TrussMemberMarkConfiguration>
	{
		private TrussMemberMarkRepository() : base(true)
		{
		}

		public static TrussMemberMarkRepository GetRepository()
		{
			return new TrussMemberMarkRepository();
		}

		public static string GetPathToConfigs()
		{
			return Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(), "Truss Member Mark");
		}

		/// <summary>
		/// This is the same folder Persist of a configuration writes to.
		/// </summary>
		public override string GetPath()
		{
			return GetPathToConfigs();
		}
	}
}
