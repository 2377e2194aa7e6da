// Stand-in for Revit's Autodesk.Revit.UI.RibbonItemType: the kind of a ribbon item.
namespace Autodesk.Revit.UI
{
    public enum RibbonItemType
    {
        PushButton = 0,
        PulldownButton = 1,
        SplitButton = 2,
    }
}
