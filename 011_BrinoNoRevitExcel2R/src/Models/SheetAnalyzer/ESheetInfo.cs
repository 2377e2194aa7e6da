/*
 * Result of analyzing one worksheet: the sheet, its size, zoom and write time, the row data, and
 * the distinct fonts and border styles found in it. Both lists start empty and stay empty when the
 * sheet yields no rows.
 */
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Style;
using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer
{
    public class ESheetInfo
    {
        public EReaderWsheet Sheet { get; set; }
        public DateTime LastModificationDate { get; set; }
        public int RowCount { get; set; }
        public int ColumnCount { get; set; }
        public int Zoom { get; set; }
        public IEnumerable<ERow> Data { get; set; }
        public List<FontStyleExcel> SheetFonts { get; set; } = new List<FontStyleExcel>();
        public List<ExcelBorderStyle> LineStyles { get; set; } = new List<ExcelBorderStyle>();
    }
}
