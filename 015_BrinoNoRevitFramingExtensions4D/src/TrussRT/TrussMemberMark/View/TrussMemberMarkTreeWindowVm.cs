namespace BrinoNo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View
{
	using BrinoNo.CommonControls.UI.TreeConfiguration.Classes;
	using BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
	using BrinoNo.Revit.WPFStyles.ObservableCollections;

	/// <summary>
	/// The tree of a truss member mark configuration: one node whose tab edits its marks.
	/// </summary>
	public class TrussMemberMarkTreeWindowVm : TreeWindowVM
	{
		public TrussMemberMarkTreeWindowVm(TrussMemberMarkConfiguration configuration)
		{
			var name = Ac.Mui.Localization.GetString("globalCaptionTrussMemberMark");
			var tab = new TrussMemberMarkConfigurationTab(name) { Data = configuration.MemberMarks };
			TreeNodes.Add(new TreeViewNodeProvider(name, new ObservableCollectionEx<ITreeViewTabProvider> { tab }, "TrussMemberMark") { Data = configuration });
		}
	}
}
