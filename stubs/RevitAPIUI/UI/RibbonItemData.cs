// Stand-in for Revit's Autodesk.Revit.UI.RibbonItemData: what a ribbon item is made from (name, tooltip, help).
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        private object _toolTipImage;
        private ContextualHelp _contextualHelp;

        internal RibbonItemData(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new Autodesk.Revit.Exceptions.ArgumentException("The name is empty.", nameof(name));
            Name = name;
        }

        public string Name { get; set; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        public ImageSource ToolTipImage
        {
            get => (ImageSource)_toolTipImage;
            set => _toolTipImage = value;
        }

        public void SetContextualHelp(ContextualHelp contextualHelp) { _contextualHelp = contextualHelp; }

        public ContextualHelp GetContextualHelp() => _contextualHelp;

        internal object ToolTipImageObject => _toolTipImage;
    }
}
