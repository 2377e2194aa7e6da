// Stand-in for Revit's Autodesk.Revit.DB.ElementLogicalFilter: the base of filters that join other filters.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class ElementLogicalFilter : ElementFilter
    {
        protected readonly List<ElementFilter> Filters;

        internal ElementLogicalFilter(IEnumerable<ElementFilter> filters) : base(false)
        {
            Filters = filters?.Where(f => f != null).ToList() ?? new List<ElementFilter>();
            if (Filters.Count == 0) throw new Autodesk.Revit.Exceptions.ArgumentException("The filter list is empty.", nameof(filters));
        }
    }
}
