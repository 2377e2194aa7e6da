// Stand-in for Revit's Autodesk.Revit.DB.SolidSolidCutUtils: which elements' solids cut which.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public static class SolidSolidCutUtils
    {
        private static readonly ConditionalWeakTable<Element, List<ElementId>> Cuts = new ConditionalWeakTable<Element, List<ElementId>>();

        public static ICollection<ElementId> GetCuttingSolids(Element element) =>
            Cuts.TryGetValue(element, out List<ElementId> cuts) ? new List<ElementId>(cuts) : new List<ElementId>();

        public static bool CutExistsBetweenElements(Element first, Element second, out bool firstCutsSecond)
        {
            firstCutsSecond = GetCuttingSolids(second).Contains(first.Id);
            return firstCutsSecond || GetCuttingSolids(first).Contains(second.Id);
        }

        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid)
        {
            document.CheckModifiable();
            // Only the same element or an existing cut is refused here; Revit also refuses pairs
            // that CanElementCutElement rejects.
            if (solidToBeCut.Id == cuttingSolid.Id || CutExistsBetweenElements(solidToBeCut, cuttingSolid, out bool _))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The elements cannot cut each other.", nameof(cuttingSolid));
            List<ElementId> cuts = Cuts.GetOrCreateValue(solidToBeCut);
            cuts.Add(cuttingSolid.Id);
            document.RecordUndo(() => cuts.Remove(cuttingSolid.Id));
        }
    }
}
