// Stand-in for Revit's Autodesk.Revit.UI.Selection.ObjectType: what a pick asks the user to pick.
namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType
    {
        Nothing = 0,
        Element = 1,
        Edge = 3,
        Face = 4,
    }
}
