// Stand-in for Revit's Autodesk.Revit.DB.TagMode: what a new tag labels, by category.
namespace Autodesk.Revit.DB
{
    public enum TagMode
    {
        TM_ADDBY_CATEGORY,
    }
}
