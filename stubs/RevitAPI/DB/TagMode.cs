// Stand-in for Revit's Autodesk.Revit.DB.TagMode: what a new tag labels, by category, by several categories or by material.
namespace Autodesk.Revit.DB
{
    public enum TagMode
    {
        TM_ADDBY_CATEGORY,
        TM_ADDBY_MULTICATEGORY,
        TM_ADDBY_MATERIAL
    }
}
