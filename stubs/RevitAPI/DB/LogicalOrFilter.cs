// Stand-in for Revit's Autodesk.Revit.DB.LogicalOrFilter: passes elements that pass any of its filters.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class LogicalOrFilter : ElementLogicalFilter
    {
        public LogicalOrFilter(IList<ElementFilter> filters) : base(filters) { }

        internal override bool Passes(Element element) => Filters.Any(f => f.PassesFilter(element));
    }
}
