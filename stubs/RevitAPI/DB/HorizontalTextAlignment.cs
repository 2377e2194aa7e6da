// Stand-in for Revit's Autodesk.Revit.DB.HorizontalTextAlignment: where a text note's lines sit against its insertion point.
namespace Autodesk.Revit.DB
{
    public enum HorizontalTextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
