/*
 * Combines selection filters so a pick passes only when each filter allows it. The filters are
 * asked in the order given, and the first refusal ends the check.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BrinoNo.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick only what every one of the filters allows.
    /// </summary>
    public class LogicalAndSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter[] _filters;

        public LogicalAndSelectionFilter(params ISelectionFilter[] filters)
        {
            _filters = filters;
        }

        public bool AllowElement(Element element)
        {
            // With no filters given the loop never runs, so every element passes.
            foreach (ISelectionFilter filter in _filters)
                if (!filter.AllowElement(element)) return false;
            return true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // A filter that always refuses references, as ElementCategoryFilter does, makes every
            // reference fail here.
            foreach (ISelectionFilter filter in _filters)
                if (!filter.AllowReference(reference, position)) return false;
            return true;
        }
    }
}
