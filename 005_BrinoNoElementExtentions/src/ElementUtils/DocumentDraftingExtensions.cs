using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class DocumentDraftingExtensions
    {
        /// <summary>
        /// The document's text note types, by name.
        /// </summary>
        public static List<TextNoteType> CollectAllFonts(this Document document)
        {
            return CollectorUtils.GetElementTypes<TextNoteType>(document).OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// The first solid drafting fill pattern of the document, or null.
        /// </summary>
        public static FillPatternElement GetSolidFillPatternElement(this Document document)
        {
            return new FilteredElementCollector(document).OfClass(typeof(FillPatternElement)).Cast<FillPatternElement>()
                .FirstOrDefault(x => x.GetFillPattern()?.IsSolidFill == true && x.GetFillPattern().Target == FillPatternTarget.Drafting);
        }
    }
}
