// Stand-in for Revit's Autodesk.Revit.DB.Family: a loaded family with its types and its own family document.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        internal Family() { }

        public Category FamilyCategory => Category;

        public FamilyPlacementType FamilyPlacementType { get; internal set; } = FamilyPlacementType.OneLevelBased;

        internal Document FamilyDocument { get; set; }

        internal List<FamilyXmlParameter> InstanceParameters { get; } = new List<FamilyXmlParameter>();

        public ISet<ElementId> GetFamilySymbolIds() =>
            new HashSet<ElementId>(Document?.AllElements.OfType<FamilySymbol>().Where(s => s.FamilyId == Id).Select(s => s.Id)
                ?? Enumerable.Empty<ElementId>());
    }
}
