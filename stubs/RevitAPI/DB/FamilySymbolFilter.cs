// Stand-in for Revit's Autodesk.Revit.DB.FamilySymbolFilter: passes the types of one family.
namespace Autodesk.Revit.DB
{
    public class FamilySymbolFilter : ElementQuickFilter
    {
        public FamilySymbolFilter(ElementId familyId) : base(false)
        {
            FamilyId = familyId;
        }

        public ElementId FamilyId { get; }

        internal override bool Passes(Element element) => element is FamilySymbol symbol && symbol.Family?.Id == FamilyId;
    }
}
