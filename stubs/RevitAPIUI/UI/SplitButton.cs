// Stand-in for Revit's Autodesk.Revit.UI.SplitButton: a pulldown whose top part runs the current push button.
namespace Autodesk.Revit.UI
{
    public class SplitButton : PulldownButton
    {
        internal SplitButton(SplitButtonData data, RibbonPanel panel) : base(data, RibbonItemType.SplitButton, panel) { }
    }
}
