/*
 * Input for computing style mappings: the target view with its settings, and the analysed Excel
 * sheets.
 */
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using System.Collections.Generic;

namespace BrinoNo.Revit.Excel2R.Models
{
    public class StylesMappingCalculationInfo
    {
        public ViewAndSettings V { get; set; }
        public List<ESheetInfo> SheetInfos { get; set; }
    }
}
