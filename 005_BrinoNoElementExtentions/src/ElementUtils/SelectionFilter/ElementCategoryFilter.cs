using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BrinoNo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick only elements of one category.
    /// </summary>
    public class ElementCategoryFilter : ISelectionFilter
    {
        private readonly ElementId _categoryId;

        public ElementCategoryFilter(BuiltInCategory category)
        {
            _categoryId = new ElementId(category);
        }

        public bool AllowElement(Element element)
        {
            return element?.Category != null && element.Category.Id == _categoryId;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
