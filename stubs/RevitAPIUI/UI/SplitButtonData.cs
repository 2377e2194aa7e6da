// Stand-in for Revit's Autodesk.Revit.UI.SplitButtonData: a pulldown whose top part runs the current push button.
namespace Autodesk.Revit.UI
{
    public class SplitButtonData : PulldownButtonData
    {
        public SplitButtonData(string name, string text) : base(name, text) { }
    }
}
