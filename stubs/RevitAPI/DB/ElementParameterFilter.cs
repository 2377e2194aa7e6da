// Stand-in for Revit's Autodesk.Revit.DB.ElementParameterFilter: passes elements whose parameters pass all its rules.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementParameterFilter : ElementFilter
    {
        private readonly List<FilterRule> _rules;

        public ElementParameterFilter(FilterRule rule) : this(new[] { rule }, false) { }

        public ElementParameterFilter(IList<FilterRule> rules, bool inverted) : base(inverted)
        {
            _rules = rules.ToList();
        }

        internal override bool Passes(Element element) => _rules.All(r => r.Passes(element));
    }
}
