// Stand-in for Revit's Autodesk.Revit.DB.ElementIsElementTypeFilter: passes element types, or with inverted everything else.
namespace Autodesk.Revit.DB
{
    public class ElementIsElementTypeFilter : ElementQuickFilter
    {
        public ElementIsElementTypeFilter() : this(false) { }

        public ElementIsElementTypeFilter(bool inverted) : base(inverted) { }

        internal override bool Passes(Element element) => element is ElementType;
    }
}
