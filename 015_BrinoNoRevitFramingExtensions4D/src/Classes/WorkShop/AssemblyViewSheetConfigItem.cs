using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The sheet of a smart assembly configuration: the title block type its sheet is made with.
    /// </summary>
    public class AssemblyViewSheetConfigItem
    {
        public string TitleBlockName { get; set; }

        /// <summary>
        /// The title block type of the name in the document; invalid when there is none.
        /// </summary>
        public ElementId GetTitleBlockId(Document doc)
        {
            return GetTitleBlocksFamilySymbols(doc).FirstOrDefault(x => x.FamilyName + ": " + x.Name == TitleBlockName || x.Name == TitleBlockName)?.Id
                ?? ElementId.InvalidElementId;
        }

        public static List<FamilySymbol> GetTitleBlocksFamilySymbols(Document doc)
        {
            return doc == null ? new List<FamilySymbol>() : new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol))
                .OfCategory(BuiltInCategory.OST_TitleBlocks).Cast<FamilySymbol>().ToList();
        }
    }
}
