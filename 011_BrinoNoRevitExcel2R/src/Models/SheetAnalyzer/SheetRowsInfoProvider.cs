/*
 * Turns a worksheet into ERow and ECell objects laid out on a plane: rows go down along negative Y
 * and cells go right along positive X, each placed after the visible rows and columns before it.
 * Row and column sizes pass through the injected converters, and each column width gains a side
 * padding taken from the column's font. GetRowCells sets each cell's LTP first, and Provide then
 * fills in the parent link, the whole-cell sizes and the other three corners from that point.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer
{
    public class SheetRowsInfoProvider : IValueProvider<EReaderWsheet, IEnumerable<ERow>>
    {
        private DocumentContainer _docH;
        private IValueProvider<double, double> _lenghtConverter;
        private IValueProvider<double, double> _heightConverter;
        private IValueProvider<EReaderRange, double> _cellLenghtInFt;
        private IValueProvider<EReaderRange, double> _cellHeightInFt;
        private IValueProvider<FontStyleExcel, double> _fontSidePaddingInFtProvider;
       
        /// <summary>
        /// _leftDir is +X, the step to the next column; _topDir is -Y, the step to the next row and
        /// from a top corner down to a bottom one.
        /// </summary>
        private XYZ _leftDir = new XYZ(1, 0, 0);
        private XYZ _topDir = new XYZ(0, -1, 0);

        public SheetRowsInfoProvider(DocumentContainer docH, IValueProvider<double, double> lenghtConverter
            , IValueProvider<double, double> heightConverter
            , IValueProvider<EReaderRange, double> cellLenghtInFt
            , IValueProvider<EReaderRange, double> cellHeightInFt
            , IValueProvider<FontStyleExcel, double> fontSidePaddingInFtProvider)
        {
            _docH = docH;
            _lenghtConverter = lenghtConverter;
            _heightConverter = heightConverter;
            _cellLenghtInFt = cellLenghtInFt;
            _cellHeightInFt = cellHeightInFt;
            _fontSidePaddingInFtProvider = fontSidePaddingInFtProvider;
        }

        public IEnumerable<ERow> Provide(EReaderWsheet sheet)
        {
            if (sheet != null)
            {
                // sp holds the running top of the next row, and only its Y is used. Rows with
                // converted heights 0.1 and 0.2 get SP.Y values of 0 and -0.1, and a row after
                // them gets -0.3. A null sheet returns null instead of an empty list.
                XYZ sp = XYZ.Zero;
                List<ERow> eRows = new List<ERow>();

                int rowFrom = sheet.Dimension.Start.Row;
                int rowTo = sheet.Dimension.End.Row;

                for (int row = rowFrom; row <= rowTo; row++)
                {
                    var eRow = sheet.Row(row);

                    //we do not consider a hidden row or if it has a 0 height
                    if (eRow.Hidden || DoubleUtilities.IsDoublesEqual(eRow.Height, 0))
                    {
                        continue;
                    }

                    ERow erow = new ERow()
                    {
                        SP = new XYZ(0, sp.Y, 0),
                        Row = eRow,
                        RowHeightIfFt = _heightConverter.Provide(eRow.Height),
                        Cells = GetRowCells(sheet, row, sp.Y)
                    };

                    // The corners come from the whole-cell size providers, while the next cell's
                    // position comes from the column width plus padding in GetRowCells, and the
                    // two need not agree.
                    foreach (var ecell in erow.Cells)
                    {
                        ecell.ParentRow = erow;
                        ecell.EntireCellWidthInFt = _cellLenghtInFt.Provide(ecell.Cell);
                        ecell.EntireCellHeightIfFt = _cellHeightInFt.Provide(ecell.Cell);

                        ecell.RTP = ecell.LTP + _leftDir * ecell.EntireCellWidthInFt;
                        ecell.LBP = ecell.LTP + _topDir * ecell.EntireCellHeightIfFt;
                        ecell.RBP = ecell.RTP + _topDir * ecell.EntireCellHeightIfFt;
                    }

                    sp += _topDir * _heightConverter.Provide(eRow.Height);
                    eRows.Add(erow);
                }

                return eRows;
            }

            return null;
        }

        /// <summary>
        /// Places the row's cells left to right from x = 0 at the given y. Hidden and zero-width
        /// columns are skipped and take no space: with converted widths of 0.5 and padding of 0.01,
        /// the second visible cell starts at x 0.51 and the third at 1.02.
        /// </summary>
        private IEnumerable<ECell> GetRowCells(EReaderWsheet sheet, int row, double y)
        {
            List<ECell> rowCells = new List<ECell>();

            int columnFrom = sheet.Dimension.Start.Column;
            int columnTo = sheet.Dimension.End.Column;

            XYZ sp = XYZ.Zero;

            for (int column = columnFrom; column <= columnTo; column++)
            {
                var columnInfo = sheet.Column(column);

                //we do not consider a hidden column or if it has a 0 width
                if (columnInfo.Hidden || DoubleUtilities.IsDoublesEqual(columnInfo.Width, 0))
                {
                    continue;
                }

                var eCell = sheet.Cells[row, column];
                // The padding comes from the column's font, which falls back to Arial 10 when the
                // column style cannot be read.
                var cellPadding = _fontSidePaddingInFtProvider.Provide(columnInfo.FontStyle());
                

                var ecell = new ECell()
                {
                    LTP = new XYZ(sp.X, y, 0),
                    IsMerged = eCell.IsMerged() && !eCell.IsFirstInMergeRange(),
                    Column = columnInfo,
                    CellFontSidePadding = cellPadding,
                    ColumnWidthInFt = _lenghtConverter.Provide(columnInfo.Width) + cellPadding,
                    Cell = eCell
                };

                rowCells.Add(ecell);
                sp += _leftDir * (_lenghtConverter.Provide(columnInfo.Width) + cellPadding);
            }

            return rowCells;
        }
    }

    public class XYE2R
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
