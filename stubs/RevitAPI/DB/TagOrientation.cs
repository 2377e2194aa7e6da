// Stand-in for Revit's Autodesk.Revit.DB.TagOrientation: how a tag head is turned in its view.
namespace Autodesk.Revit.DB
{
    public enum TagOrientation
    {
        Horizontal,
        Vertical,
    }
}
