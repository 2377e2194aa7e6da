// Stand-in for Revit's Autodesk.Revit.UI.RibbonItem: an item placed on a ribbon panel or in a pulldown.
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItem
    {
        private object _toolTipImage;
        private ContextualHelp _contextualHelp;

        internal RibbonItem(RibbonItemData data, RibbonItemType itemType, RibbonPanel panel)
        {
            Name = data.Name;
            ItemType = itemType;
            Panel = panel;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
            _toolTipImage = data.ToolTipImageObject;
            _contextualHelp = data.GetContextualHelp();
        }

        public string Name { get; }

        public RibbonItemType ItemType { get; }

        public string ItemText { get; set; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        public ImageSource ToolTipImage
        {
            get => (ImageSource)_toolTipImage;
            set => _toolTipImage = value;
        }

        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;

        public void SetContextualHelp(ContextualHelp contextualHelp) { _contextualHelp = contextualHelp; }

        public ContextualHelp GetContextualHelp() => _contextualHelp;

        internal RibbonPanel Panel { get; }

        internal int StackGroup { get; set; }
    }
}
