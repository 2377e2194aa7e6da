// Stand-in for Revit's Autodesk.Revit.DB.ElementQuickFilter: the base of filters that look only at an element's record.
namespace Autodesk.Revit.DB
{
    public abstract class ElementQuickFilter : ElementFilter
    {
        internal ElementQuickFilter(bool inverted) : base(inverted) { }
    }
}
