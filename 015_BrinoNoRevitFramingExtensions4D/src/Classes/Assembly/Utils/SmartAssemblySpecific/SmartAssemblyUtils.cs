/*
 * Tells whether an element counts for the gravity point: it needs a category of the model type,
 * and null fails.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Utils.SmartAssemblySpecific
{
    public static class SmartAssemblyUtils
    {
        public static bool IsElementAllowedForGravityPointCalculation(Element element)
        {
            return element?.Category != null && element.Category.CategoryType == CategoryType.Model;
        }
    }
}
