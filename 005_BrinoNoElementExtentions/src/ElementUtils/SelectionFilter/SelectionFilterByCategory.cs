/*
 * Allows any element that has a category whose integer id is not in the excluded list. References
 * are never allowed, so only whole elements can be picked.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BrinoNo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick elements of any category but the given category ids.
    /// </summary>
    public class SelectionFilterByCategory : ISelectionFilter
    {
        private readonly List<int> _excludedCategoryIds;

        public SelectionFilterByCategory(List<int> excludedCategoryIds)
        {
            // A null list becomes empty, so every element with a category then passes.
            _excludedCategoryIds = excludedCategoryIds ?? new List<int>();
        }

        public bool AllowElement(Element element)
        {
            return element?.Category != null && !_excludedCategoryIds.Contains(element.Category.Id.IntegerValue);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
