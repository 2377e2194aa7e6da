using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;

namespace BrinoNo.Revit.SmartTags.TreeView
{
    /// <summary>
    /// The tagging configuration window: the configuration selection and the tree of the chosen
    /// configuration. The configurations are saved when the window closes with OK.
    /// </summary>
    public class TaggingMainTreeViewModel : BindableBase
    {
        private readonly ITreeConfigView _view;

        public TaggingMainTreeViewModel(ITreeConfigView view, IEventAggregator eventAggregator, TaggingTreeViewModel treeViewModel,
            TaggingTreeConfigurationSelectionViewModel selectionViewModel)
        {
            _view = view;
            Tree = treeViewModel;
            Selection = selectionViewModel;
        }

        public TaggingTreeViewModel Tree { get; }

        public TaggingTreeConfigurationSelectionViewModel Selection { get; }

        public bool ShowView()
        {
            _view.DataContext = this;
            bool saved = _view.ShowDialog() == true;
            if (saved)
                Selection.Save();
            return saved;
        }
    }
}
