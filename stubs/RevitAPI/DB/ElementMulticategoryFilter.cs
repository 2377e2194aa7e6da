// Stand-in for Revit's Autodesk.Revit.DB.ElementMulticategoryFilter: passes elements of any of several categories.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// In this stub, a null category collection becomes an empty set, so no element passes unless
    /// the filter is inverted; Revit throws ArgumentNullException instead.
    /// </summary>
    public class ElementMulticategoryFilter : ElementQuickFilter
    {
        private readonly HashSet<int> _categoryIds;

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories) : this(categories, false) { }

        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories, bool inverted) : base(inverted)
        {
            if (categories?.Count == 0) throw new Autodesk.Revit.Exceptions.ArgumentException("The category collection is empty.", nameof(categories));
            _categoryIds = new HashSet<int>((categories ?? new List<BuiltInCategory>()).Select(c => (int)c));
        }

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds) : this(categoryIds, false) { }

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds, bool inverted) : base(inverted)
        {
            if (categoryIds?.Count == 0) throw new Autodesk.Revit.Exceptions.ArgumentException("The category collection is empty.", nameof(categoryIds));
            _categoryIds = new HashSet<int>((categoryIds ?? new List<ElementId>()).Where(id => id != null).Select(id => id.IntegerValue));
        }

        internal override bool Passes(Element element) => element.Category != null && _categoryIds.Contains(element.Category.Id.IntegerValue);
    }
}
