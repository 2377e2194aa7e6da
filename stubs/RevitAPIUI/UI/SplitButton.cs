// Stand-in for Revit's Autodesk.Revit.UI.SplitButton: a pulldown whose top part runs the current push button.
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class SplitButton : PulldownButton
    {
        private PushButton _currentButton;

        internal SplitButton(SplitButtonData data, RibbonPanel panel) : base(data, RibbonItemType.SplitButton, panel) { }

        public bool IsSynchronizedWithCurrentItem { get; set; } = true;

        public PushButton CurrentButton
        {
            get => _currentButton ?? GetItems().FirstOrDefault();
            set
            {
                if (value != null && !GetItems().Contains(value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The button is not an item of this split button.", nameof(value));
                _currentButton = value;
            }
        }
    }
}
