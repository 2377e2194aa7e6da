using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class CategoryUtils
    {
        /// <summary>
        /// The built-in category of the category; INVALID for null and for user-made categories.
        /// </summary>
        public static Category GetCategory(Document document, BuiltInCategory category)
        {
            return document.Settings.Categories.get_Item(category);
        }

        public static BuiltInCategory GetBuiltInCategory(Category category)
        {
            if (category == null)
                return BuiltInCategory.INVALID;
            return CollectorUtils.GetBuiltInCategory(category.Id.IntegerValue);
        }
    }
}
