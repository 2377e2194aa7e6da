using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BrinoNo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick only elements of one category.
    /// </summary>
    public class ElementCategoryFilter : ISelectionFilter
    {
        private readonly System.Collections.Generic.HashSet<ElementId> _categoryIds = new System.Collections.Generic.HashSet<ElementId>();
        private readonly bool _inverted;

        public ElementCategoryFilter(BuiltInCategory category)
        {
            _categoryIds.Add(new ElementId(category));
        }

        /// <summary>
        /// Any of the categories; inverted lets only elements of other categories through, and
        /// extraCheck, when given, must also pass.
        /// </summary>
        public ElementCategoryFilter(BuiltInCategory[] categories, bool inverted, System.Func<Element, bool> extraCheck)
        {
            foreach (BuiltInCategory category in categories)
                _categoryIds.Add(new ElementId(category));
            _inverted = inverted;
            _extraCheck = extraCheck;
        }

        private readonly System.Func<Element, bool> _extraCheck;

        public bool AllowElement(Element element)
        {
            if (element?.Category == null) return false;
            return _categoryIds.Contains(element.Category.Id) != _inverted && (_extraCheck == null || _extraCheck(element));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
