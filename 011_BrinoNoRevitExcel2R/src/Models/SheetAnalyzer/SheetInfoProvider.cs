/*
 * Builds an ESheetInfo for a worksheet by combining size, zoom and write-time lookups with row
 * data from an injected row provider, then scanning those rows for the distinct fonts of filled
 * cells and the distinct border styles in use. The row provider must run first, because both scans
 * read its cells. Any exception during the build is swallowed, so the caller gets null instead of
 * a partly filled object; a null sheet also gives null.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.CollectionExtensions;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Servises.ExcelDataReader;
using BrinoNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Revit.ExcelReader.Style;

namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer
{
    public class SheetInfoProvider : IValueProvider<EReaderWsheet, ESheetInfo>
    {
        private IValueProvider<EReaderWsheet, IEnumerable<ERow>> _rowsInfoProvider;

        public SheetInfoProvider(IValueProvider<EReaderWsheet, IEnumerable<ERow>> rowsInfoProvider)
        {
            _rowsInfoProvider = rowsInfoProvider;
        }

        public ESheetInfo Provide(EReaderWsheet sheet)
        {
            ESheetInfo sheetInfo = null;

            try
            {
                if(sheet != null)
                {
                    sheetInfo = new ESheetInfo();
                    sheetInfo.Sheet = sheet;
                    sheetInfo.ColumnCount = ExcelSheetUtils.GetColumnCountFromExcelSheet(sheet);
                    sheetInfo.RowCount = ExcelSheetUtils.GetRowCountFromExcelSheet(sheet);
                    sheetInfo.Zoom = ExcelSheetUtils.GetZoomFromExcelSheet(sheet);
                    sheetInfo.LastModificationDate = InputOutputUtilities.GetLastWriteTime(sheet.Uri);
                    sheetInfo.Data = _rowsInfoProvider.Provide(sheet);

                    // An empty row list skips both scans, which leaves SheetFonts and LineStyles
                    // as the empty lists ESheetInfo starts with; a null list makes Any throw, and
                    // the catch turns that into a null result.
                    if(sheetInfo.Data.Any())
                    {
                        sheetInfo.SheetFonts = CollectDistinctFonts(sheetInfo.Data);
                        sheetInfo.LineStyles = CollectDistinctLineStyles(sheetInfo.Data);
                    }

                    return sheetInfo;
                }
            }
            catch
            {

            }
           
            return null;
        }

        /// <summary>
        /// A cell counts as filled when either the string of its Value or its Text is non-blank, so
        /// empty styled cells add no fonts. Only the first font seen for each FontCaption is kept,
        /// and the DistinctByExt pass then applies the same caption key again.
        /// </summary>
        private List<FontStyleExcel> CollectDistinctFonts(IEnumerable<ERow> data)
        {
            List<FontStyleExcel> result = new List<FontStyleExcel>();

            foreach (var row in data)
            {
                foreach (var ccell in row.Cells)
                {
                    //включаем только заполненные ячейки
                    if(!string.IsNullOrWhiteSpace(ccell.Cell.Value?.ToString())
                        || !string.IsNullOrWhiteSpace(ccell.Cell.Text))
                    {
                        // FontStyle builds a new object on every call, so the caption compared and
                        // the entry added come from separate calls on the same cell.
                        if (ccell.Cell.FontStyle() != null && result.All(x => x.FontCaption != ccell.Cell.FontStyle()?.FontCaption))
                        {
                            result.Add(ccell.Cell.FontStyle());
                        }
                    }
                }
            }

            //удостоверяемся в уникальности
            var distList = result.DistinctByExt(p => p.FontCaption).ToList();

            return distList;
        }

        /// <summary>
        /// For every cell that reports a border, each of its six side and diagonal styles other
        /// than None is added, duplicates included, and Distinct on the enum values then reduces
        /// the list. For example, one cell with style S on bottom and top and another with style T
        /// on the left give S, S, T, which reduces to S and T.
        /// </summary>
        private List<ExcelBorderStyle> CollectDistinctLineStyles(IEnumerable<ERow> data)
        {
            List<ExcelBorderStyle> result = new List<ExcelBorderStyle>();

            foreach (var row in data)
            {
                foreach (var ccell in row.Cells)
                {
                
                    if(ccell.Cell.HasBorder())
                    {
                        //if current cell has a border 
                        //collect a line style BoarderBottom
                        if (ccell.Cell.BstyleB() != ExcelBorderStyle.None)
                        {
                            result.Add(ccell.Cell.BstyleB());
                        }

                        //if current cell has a border 
                        //collect a line style BoarderTop
                        if (ccell.Cell.BstyleT() != ExcelBorderStyle.None)
                        {
                            result.Add(ccell.Cell.BstyleT());
                        }

                        //if current cell has a border 
                        //collect a line style BoarderLeft
                        if (ccell.Cell.BstyleL() != ExcelBorderStyle.None)
                        {
                            result.Add(ccell.Cell.BstyleL());
                        }

                        //if current cell has a border 
                        //collect a line style BoarderRight
                        if (ccell.Cell.BstyleR() != ExcelBorderStyle.None)
                        {
                            result.Add(ccell.Cell.BstyleR());
                        }

                        //if current cell has a border 
                        //collect a line style BoarderDiagonalUp
                        if (ccell.Cell.BstyleDU() != ExcelBorderStyle.None)
                        {
                            result.Add(ccell.Cell.BstyleDU());
                        }

                        //if current cell has a border 
                        //collect a line style BoarderDiagonalDown
                        if (ccell.Cell.BstyleDD() != ExcelBorderStyle.None)
                        {
                            result.Add(ccell.Cell.BstyleDD());
                        }
                    }    
                }
            }

            //удостоверяемся в уникальности
            var distList = result.Distinct().ToList();

            return distList;
        }
    }
}
