// Stand-in for Revit's Autodesk.Revit.UI.PulldownButton: a button that drops down its push buttons and separators.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class PulldownButton : RibbonButton
    {
        private readonly List<PushButton> _layout = new List<PushButton>();

        internal PulldownButton(PulldownButtonData data, RibbonPanel panel) : this(data, RibbonItemType.PulldownButton, panel) { }

        internal PulldownButton(PulldownButtonData data, RibbonItemType itemType, RibbonPanel panel) : base(data, itemType, panel) { }

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            if (buttonData == null) throw new System.ArgumentNullException(nameof(buttonData));
            Panel.ClaimName(buttonData.Name);
            var button = new PushButton(buttonData, Panel);
            _layout.Add(button);
            return button;
        }

        public void AddSeparator() { _layout.Add(null); }

        public IList<PushButton> GetItems() => _layout.Where(b => b != null).ToList();

        internal IList<PushButton> Layout => _layout.AsReadOnly();
    }
}
