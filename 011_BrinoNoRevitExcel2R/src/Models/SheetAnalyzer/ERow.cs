/*
 * Data holder for one analyzed sheet row: the reader's row, its converted height, a start point SP
 * and the row's cells, filled in by the row providers.
 */
using Autodesk.Revit.DB;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Servises.ExcelDataReader;
using BrinoNo.Revit.ExcelReader.Style;
using System.Collections.Generic;

namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer
{
    public class ERow
    {
        public XYZ SP { get; set; }
        public EReaderRow Row { get; set; }        
        public double RowHeightIfFt { get; set; }
        public IEnumerable<ECell> Cells { get; set; }
    }
}
