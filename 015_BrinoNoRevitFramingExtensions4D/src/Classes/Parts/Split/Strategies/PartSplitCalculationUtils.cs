/*
 * Finds the division profile family types of a document, sorted by name, for the part split
 * settings.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public static class PartSplitCalculationUtils
    {
        /// <summary>
        /// The division profile types of the document, by name.
        /// </summary>
        public static List<FamilySymbol> GetAvailableDivisionProfiles(Document doc)
        {
            // FamilySymbol limits this to types, not placed instances; sorting by name gives a
            // steady order.
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_DivisionProfile)
                .Cast<FamilySymbol>().OrderBy(x => x.Name).ToList();
        }
    }
}
