/*
 * Ties the generic tree configuration manager to truss member mark configurations by giving the
 * base the repository, a factory that wraps each configuration in a tree window view model, the
 * window and the Revit document.
 */
namespace BrinoNo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View
{
	using BrinoNo.CommonControls.UI.TreeConfiguration;
	using BrinoNo.CommonControls.UI.TreeConfiguration.Configuration;
	using BrinoNo.Repository.Repositories.Implementations;
	using Autodesk.Revit.DB;

	public class TrussMemberMarkConfigurationManager : GenericConfigManager<TrussMemberMarkConfiguration, TrussMemberMarkTreeWindowVm>
	{
		/// <summary>
		/// The repository is cast explicitly, so if it is of another type, construction throws
		/// InvalidCastException; by default, activateConfiguration is an empty string.
		/// </summary>
		public TrussMemberMarkConfigurationManager(TreeConfigMainWindow form, Document doc, string activateConfiguration = "")
			: base((GenericRepository<TrussMemberMarkConfiguration>)TrussMemberMarkRepository.GetRepository(), configuration => new TrussMemberMarkTreeWindowVm(configuration), form, doc, activateConfiguration)
		{
		}
	}
}
