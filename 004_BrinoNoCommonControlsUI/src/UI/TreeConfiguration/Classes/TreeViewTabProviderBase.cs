using BrinoNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// A tab of a configuration tree node with the two pictures shown beside its options.
    /// </summary>
    public class TreeViewTabProviderBase : BindableBase, ITreeViewTabProvider
    {
        private string _tabInnerImage;
        private string _tabOutterImage;

        public string TAG { get; set; }

        public string DisplayName { get; set; }

        public object Data { get; set; }

        public bool IsVisible { get; set; } = true;

        public string GroupBoxDisplayName { get; set; }

        public string TabInnerImage { get => _tabInnerImage; set => SetProperty(ref _tabInnerImage, value); }

        public string TabOutterImage { get => _tabOutterImage; set => SetProperty(ref _tabOutterImage, value); }
    }
}
