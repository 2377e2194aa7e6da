// Stand-in for Revit's Autodesk.Revit.DB.FilterRule: a test on one parameter value of an element.
namespace Autodesk.Revit.DB
{
    public abstract class FilterRule
    {
        internal FilterRule() { }

        internal abstract bool Passes(Element element);
    }
}
