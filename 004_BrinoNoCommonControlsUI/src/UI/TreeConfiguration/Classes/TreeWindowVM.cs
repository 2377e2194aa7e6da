using System.Collections.ObjectModel;

namespace BrinoNo.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// What a configuration tree window shows for one configuration: its nodes.
    /// </summary>
    public class TreeWindowVM
    {
        public ObservableCollection<TreeViewNodeProvider> TreeNodes { get; } = new ObservableCollection<TreeViewNodeProvider>();
    }
}
