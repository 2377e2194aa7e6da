// Stand-in for Revit's Autodesk.Revit.UI.PulldownButtonData: a button that drops down a list of push buttons.
namespace Autodesk.Revit.UI
{
    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
    }
}
