using BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using BrinoNo.Revit.WPFStyles.ObservableCollections;

namespace BrinoNo.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// A node of the configuration tree: its name, picture and tabs, and the data they edit.
    /// </summary>
    public class TreeViewNodeProvider
    {
        public TreeViewNodeProvider(string name, ObservableCollectionEx<ITreeViewTabProvider> tabs, string imageResourceName)
        {
            Name = name;
            TabsProvider = tabs;
            ImageResourceName = imageResourceName;
        }

        public string Name { get; }

        public ObservableCollectionEx<ITreeViewTabProvider> TabsProvider { get; }

        public string ImageResourceName { get; }

        public object Data { get; set; }
    }
}
