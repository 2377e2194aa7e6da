// Stand-in for Revit's Autodesk.Revit.DB.Group: an instance of a group type.
namespace Autodesk.Revit.DB
{
    public class Group : Element
    {
        internal Group() { SetCategoryInternal(BuiltInCategory.OST_IOSModelGroups); }

        public GroupType GroupType => Document?.GetElement(GetTypeId()) as GroupType;
    }
}
