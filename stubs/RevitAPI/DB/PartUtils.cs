// Stand-in for Revit's Autodesk.Revit.DB.PartUtils: queries on divided elements and their parts.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class PartUtils
    {
        /// <summary>
        /// True when parts were made from the element.
        /// </summary>
        public static bool HasAssociatedParts(Document document, ElementId elementId) =>
            document.AllElements.OfType<Part>().Any(p => p.SourceElementId == elementId);

        /// <summary>
        /// The parts made from the element (parts are not divided further here, so the flags change nothing).
        /// </summary>
        public static System.Collections.Generic.ICollection<ElementId> GetAssociatedParts(Document document, ElementId elementId,
            bool includePartsWithAssociatedParts, bool includeAllChildren) =>
            document.AllElements.OfType<Part>().Where(p => p.SourceElementId == elementId).Select(p => p.Id).ToList();
    }
}
