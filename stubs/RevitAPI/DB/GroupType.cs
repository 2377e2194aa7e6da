// Stand-in for Revit's Autodesk.Revit.DB.GroupType: the type of groups of elements.
namespace Autodesk.Revit.DB
{
    public class GroupType : ElementType
    {
        internal GroupType() { SetCategoryInternal(BuiltInCategory.OST_IOSModelGroups); }
    }
}
