using BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using BrinoNo.Revit.WPFStyles.ObservableCollections;

namespace BrinoNo.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// A node of the configuration tree: its name, picture and tabs, and the data they edit.
    /// </summary>
    public class TreeViewNodeProvider
    {
        public TreeViewNodeProvider(string name, ObservableCollectionEx<ITreeViewTabProvider> tabs, string tag)
        {
            Name = name;
            TabsProvider = tabs;
            Tag = tag;
        }

        public string Name { get; }

        public ObservableCollectionEx<ITreeViewTabProvider> TabsProvider { get; }

        public string Tag { get; }

        public string ImageResourceName { get; set; }

        public bool IsVisible { get; set; } = true;

        public object Data { get; set; }
    }
}
