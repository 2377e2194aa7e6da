/*
 * Extension methods that read formatting and merge data from the Excel reader's range, column and
 * workbook objects and turn it into values for the sheet analysis, such as FontStyleExcel records,
 * fill color, rotation, alignment, border styles per side and merge layout. The three FontStyle
 * overloads all replace a blank RGB color with the black constant, but each takes its font from a
 * different source and reacts to failure differently. The merge helpers find a cell's range by
 * matching its address against the worksheet's MergedCells strings, and MergedRangeInfo expands
 * that range into ERow and ECell objects.
 */
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.Models;
using BrinoNo.Revit.ExcelReader.Servises.ExcelDataReader;
using BrinoNo.Revit.ExcelReader.Style;
using BrinoNo.Revit.ExcelReader.Style.XmlAccess;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BrinoNo.Revit.Excel2R.Models.SheetAnalyzer
{
    public static class EReaderRangeCellExtensionMethods
    {
        /// <summary>
        /// Reads the font straight from the cell style with no fallback, so any exception while
        /// reading the style reaches the caller.
        /// </summary>
        public static FontStyleExcel FontStyle(this EReaderRange eCell)
        {
            var color = eCell.Style.Font.Color.Rgb;

            if (string.IsNullOrWhiteSpace(color))
            {
                color = ExcekReaderConstants.Color_Black;
            }

            return new FontStyleExcel(
                eCell.Style.Font.Name,
                Convert.ToDouble(eCell.Style.Font.Size),
                eCell.Style.Font.Size,
                eCell.Style.Font.Bold,
                eCell.Style.Font.Italic,
                eCell.Style.Font.UnderLine,
                color);
        }

        public static FontStyleExcel FontStyle(this EReaderCol column)
        {
            // Any exception while reading the column style is swallowed, and the method falls
            // through to the default font below, so callers get a FontStyleExcel instead of an
            // exception from the style read.
            try
            {
                var color = column.Style.Font.Color.Rgb;

                if (string.IsNullOrWhiteSpace(color))
                {
                    color = ExcekReaderConstants.Color_Black;
                }

                return new FontStyleExcel(
                    column.Style.Font.Name,
                    Convert.ToDouble(column.Style.Font.Size),
                    column.Style.Font.Size,
                    column.Style.Font.Bold,
                    column.Style.Font.Italic,
                    column.Style.Font.UnderLine,
                    color);
            }
            catch { }

            // Default used on failure: Arial, size 10, no bold, italic or underline, color string
            // 000000.
            return new FontStyleExcel(
                    "Arial",
                    10,
                    10,
                    false,
                    false,
                    false,
                    "000000");
        }

        public static FontStyleExcel FontStyle(this EReaderWbook workBook)
        {
            // Takes the first font in the workbook's style table whose Scheme is not blank; fonts
            // without a scheme are skipped, and if none has one, the default Arial 10 font is
            // returned.
            var font = workBook.Styles.Fonts.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.Scheme));
            
            if (font != null)
            {
                var color = font.Color.Rgb;

                if (string.IsNullOrWhiteSpace(color))
                {
                    color = ExcekReaderConstants.Color_Black;
                }

                return new FontStyleExcel(
                    font.Name,
                    Convert.ToDouble(font.Size),
                    font.Size,
                    font.Bold,
                    font.Italic,
                    font.UnderLine,
                    color);
            }

            else return new FontStyleExcel(
                    "Arial",
                    10,
                    10,
                    false,
                    false,
                    false,
                    "000000");
        }

        public static string FillColor(this EReaderRange eCell)
        {
            var color = eCell.GetAppliedFillColorString();

            
            return color;
        }

        public static string NumFormat(this EReaderRange eCell)
        {
            return eCell.Style.Numberformat.Format;
        }

        public static int TextOrientation(this EReaderRange eCell)
        {
            return eCell.Style.TextRotation;
        }

        /// <summary>
        /// True only for rotation values 90, 180 and 255; any other value, such as 0 or 45, gives
        /// false.
        /// </summary>
        public static bool IsVerticalText(this EReaderRange eCell)
        {
            int orientation = eCell.TextOrientation();

            return (orientation == 255 || orientation == 180 || orientation == 90);
        }   

        public static bool Wrap(this EReaderRange eCell)
        {
            return eCell.Style.WrapText;
        }

        public static ExcelVerticalAlignment VAllign(this EReaderRange eCell)
        {
            return eCell.Style.VerticalAlignment;
        }

        public static ExcelHorizontalAlignment HAllign(this EReaderRange eCell)
        {
            return eCell.Style.HorizontalAlignment;
        }

        public static bool IsMerged(this EReaderRange eCell)
        {
            var res = eCell.Merge;

            return res;
        }

        /// <summary>
        /// A cell is first in its range when some MergedCells entry starts with its address
        /// followed by a colon. For B2, the entry B2:C3 matches, while AB2:C3 and B22:C3 do not,
        /// because the match must sit at index 0 and include the colon. A cell that is not merged
        /// returns false without any scan.
        /// </summary>
        public static bool IsFirstInMergeRange(this EReaderRange eCell)
        {
            if(eCell.Merge)
            {               
                int cellsCount = eCell.Worksheet.MergedCells.Count;
               
                for (int i = 0; i < cellsCount; i++)
                {                    
                    string mergedRange = eCell.Worksheet.MergedCells.ElementAt(i);

                    if (mergedRange.IndexOf(eCell.Address + ":") == 0)
                    {
                        return true;
                    }
                }
            }
                       
            return false;
        }

        /// <summary>
        /// Uses the same address-prefix match as IsFirstInMergeRange and returns the worksheet
        /// range for the matching entry. It yields a range only for the first cell of a merge; any
        /// other cell, merged or not, gives null.
        /// </summary>
        public static EReaderRange MergedRange(this EReaderRange eCell)
        {
            if (eCell.Merge)
            {
                for (int i = 0; i < eCell.Worksheet.MergedCells.Count; i++)
                {
                    var range = eCell.Worksheet.MergedCells.ElementAt(i);

                    if (range.IndexOf(eCell.Address + ":") == 0)
                    {
                        return eCell.Worksheet.Cells[range];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds one ERow for each row of the merge range, from Start.Row to End.Row inclusive,
        /// each holding one ECell per column; only Row and Cells are set, so SP and RowHeightIfFt
        /// keep their defaults. For B2:C3 this gives two rows of two cells each. The list is empty
        /// when the cell is not merged or is not the first cell of its range.
        /// </summary>
        public static List<ERow> MergedRangeInfo(this EReaderRange eCell)
        {
            var result = new List<ERow>();

            if (eCell.Merge)
            {
               var mergedRange =  eCell.MergedRange();

                if (mergedRange != null)
                {
                    for (int row = mergedRange.Start.Row; row <= mergedRange.End.Row; row++)
                    {
                        result.Add(new ERow()
                        {
                            Row = eCell.Worksheet.Row(row),
                            Cells = CollectColumns(row, mergedRange)
                        });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Walks the range's columns inclusively for one row and pairs each worksheet cell with its
        /// column object; hidden and zero-width columns are kept here, unlike in the row provider.
        /// </summary>
        private static List<ECell> CollectColumns(int row, EReaderRange mergedRange)
        {
            List<ECell> result = new List<ECell>();

            for (int column = mergedRange.Start.Column; column <= mergedRange.End.Column; column++)
            {
                result.Add(
                    new ECell() 
                    { 
                        Cell = mergedRange.Worksheet.Cells[row, column],
                        Column = mergedRange.Worksheet.Column(column)
                    }
                );
            }

            return result;
        }

        /// <summary>
        /// Each Bstyle method asks GetAppliedBorderStyle for one border class of the cell and
        /// returns the result unchanged; the sheet analysis treats ExcelBorderStyle.None as no line
        /// on that side.
        /// </summary>
        public static ExcelBorderStyle BstyleB(this EReaderRange eCell)
        {
            ExcelBorderStyle bStyle = eCell.GetAppliedBorderStyle(eStyleClass.Bottom);

            return bStyle;
        }

        public static ExcelBorderStyle BstyleT(this EReaderRange eCell)
        {
            ExcelBorderStyle bStyle = eCell.GetAppliedBorderStyle(eStyleClass.Top);

            return bStyle;
        }

        public static ExcelBorderStyle BstyleL(this EReaderRange eCell)
        {
            ExcelBorderStyle bStyle = eCell.GetAppliedBorderStyle(eStyleClass.Left);

            return bStyle;
        }

        public static ExcelBorderStyle BstyleR(this EReaderRange eCell)
        {
            ExcelBorderStyle bStyle = eCell.GetAppliedBorderStyle(eStyleClass.Right);

            return bStyle;
        }

        public static ExcelBorderStyle BstyleDU(this EReaderRange eCell)
        {
            ExcelBorderStyle bStyle = eCell.GetAppliedBorderStyle(eStyleClass.DiagonalDown);

            return bStyle;
        }

        /// <summary>
        /// Reads the DiagonalUp class; BstyleDU reads DiagonalDown. The lines drawn for them run
        /// from the bottom-left and from the top-left corner.
        /// </summary>
        public static ExcelBorderStyle BstyleDD(this EReaderRange eCell)
        {
            ExcelBorderStyle bStyle = eCell.GetAppliedBorderStyle(eStyleClass.DiagonalUp);

            return bStyle;
        }

               
    }
}
