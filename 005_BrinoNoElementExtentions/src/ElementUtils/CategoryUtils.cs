/*
 * Looks up categories and compares elements against built-in categories.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class CategoryUtils
    {
        public static Category GetCategory(Document document, BuiltInCategory category)
        {
            // Returns the document's category object for the built-in value.
            return document.Settings.Categories.get_Item(category);
        }

        public static bool IsElementOfCategory(this Element element, BuiltInCategory category)
        {
            // Compares the category's integer id with the enum value; elements without a category
            // never match.
            return element?.Category != null && element.Category.Id.IntegerValue == (int)category;
        }

        /// <summary>
        /// The built-in category of the category; INVALID for null and for user-made categories.
        /// </summary>
        public static BuiltInCategory GetBuiltInCategory(this Category category)
        {
            if (category == null)
                return BuiltInCategory.INVALID;
            // Ids that are not values of the BuiltInCategory enum come back as INVALID.
            return CollectorUtils.GetBuiltInCategory(category.Id.IntegerValue);
        }
    }
}
