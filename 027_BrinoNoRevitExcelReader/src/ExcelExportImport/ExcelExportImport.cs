/*
 * Moves tabular data between WinForms grids or DataTables and .xlsx workbooks through EPPlus.
 * Export copies a DataGridView into a DataTable, asks for a path, then writes one protected
 * worksheet with a frozen, filtered header row, zebra or per-cell fills, and per-cell locking.
 * Import reads the worksheet at index 1, finds the header row by scanning for the first cell whose
 * AutoFilter flag is set, reads the header texts from that row, and appends rows to a
 * caller-supplied DataTable until a blank row. The auto-filter that Export places over its header
 * range is the marker Import searches for, so the two sides depend on that convention.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace BrinoNo.Revit.ExcelReader.ExcelExportImport
{
    public class Export
    {
        /// <summary>
        /// Key of a DataTable extended property holding a bool; when true, columns whose names
        /// start with BidPreffix are treated as companion columns holding DataGridViewCell objects,
        /// are not written, and supply fill colour and read-only state.
        /// </summary>
        public const string BidColorsIncluded = "ColorsIncluded";
        /// <summary>
        /// For a column X, a column named BidPreffix + X may hold the DataGridViewCell of the same
        /// row.
        /// </summary>
        private const string BidPreffix = "dgvc_";

        /// <summary>
        /// Header fill for visible columns; ColorBorderline below colours every edge, diagonal
        /// included, of the written range.
        /// </summary>
        private static readonly Color ColorHeader = Color.FromArgb(211, 211, 211);
        private static readonly Color ColorBorderline = Color.FromArgb(192, 192, 192);

        /// <summary>
        /// Alternating data-row fills, used only when colours are not included; the first data row
        /// gets ColorRow2, the next ColorRow1, and so on.
        /// </summary>
        private static readonly Color ColorRow1 = Color.FromArgb(233, 233, 233);
        private static readonly Color ColorRow2 = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Copies column names, visibility (kept as a "Visible" extended property that export reads
        /// to hide columns) and read-only flags, then each row's cell values by owning column name;
        /// Columns.Add(string) creates string-typed columns.
        /// </summary>
        private static DataTable ToDataTable(DataGridView dgv)
        {
            DataTable dt = new DataTable();
            foreach (DataGridViewColumn dgvc in dgv.Columns)
            {
                dt.Columns.Add(dgvc.Name);
                dt.Columns[dgvc.Name].ExtendedProperties.Add("Visible", dgvc.Visible);
                dt.Columns[dgvc.Name].ReadOnly = dgvc.ReadOnly;
            }
            foreach (DataGridViewRow row in dgv.Rows)
            {
                DataRow dr = dt.NewRow();
                foreach (DataGridViewCell cell in row.Cells)
                {
                    // Values are placed by column name, so the order of cells within the row does
                    // not matter.
                    dr[cell.OwningColumn.Name] = cell.Value;
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public static void ExportToExcel(DataGridView dgv)
        {
            ExportToExcel(ToDataTable(dgv));
        }

        public static void ExportToExcel(DataTable dtSource)
        {
            // SaveFileName returns an empty string when the dialog is cancelled, which the next
            // overload treats as "do nothing".
            string fileName = SaveFileName();
            ExportToExcel(dtSource, fileName);
        }

        public static void ExportToExcel(DataTable source, string fileName)
        {
            // Without a path no file is touched.
            if (string.IsNullOrEmpty(fileName))
                return;

            FileInfo outFile = new FileInfo(fileName);
            if (outFile.Exists)
            {
                // An existing file is removed so ExcelPackage starts from an empty workbook
                // instead of opening the old one; the FileInfo is recreated so its cached Exists
                // state no longer reports the deleted file.
                outFile.Delete();
                outFile = new FileInfo(fileName);
            }

            bool areColorsIncluded = false;

            // A value that is not a boxed bool makes the cast throw; the exception is swallowed
            // and the flag stays false, giving zebra fills.
            if (source.ExtendedProperties.ContainsKey(BidColorsIncluded))
                try
                {
                    areColorsIncluded = (bool)source.ExtendedProperties[BidColorsIncluded];
                }
                catch
                {

                }

            using (ExcelPackage p = new ExcelPackage(outFile))
            {
                // An unnamed table gets the fallback sheet name.
                string sheetName = string.IsNullOrEmpty(source.TableName) ? "Revit data" : source.TableName;
                ExcelWorksheet ws = p.Workbook.Worksheets.Add(sheetName);

                // rowCounter is the 1-based sheet row last written (1 = header); colCounter ends
                // as the highest sheet column that received a header, which bounds the border and
                // filter range.
                int rowCounter = 1;
                int colCounter = 0;

                // i is both the 1-based sheet column and source index i - 1, so a skipped
                // companion column leaves its sheet column blank rather than shifting later
                // columns left. Example: columns A, dgvc_A, B with colours on put A in column 1,
                // nothing in 2, B in 3.
                for (int i = 1; i <= source.Columns.Count; i++)
                {
                    if (areColorsIncluded && source.Columns[i - 1].ColumnName.IndexOf(BidPreffix) == 0)
                        continue;

                    ws.Cells[rowCounter, i].Value = source.Columns[i - 1].ColumnName;
                    // Header cells are locked, so once the sheet is protected the names cannot be
                    // edited.
                    ws.Cells[rowCounter, i].Style.Locked = true;
                    ws.Cells[rowCounter, i].AutoFitColumns(20,200);
                    colCounter = i;

                    // Columns whose "Visible" property is false are hidden and get no header fill;
                    // tables without the property show every column.
                    if (source.Columns[i - 1].ExtendedProperties.Contains("Visible") &&
                        !(bool)source.Columns[i - 1].ExtendedProperties["Visible"])
                        ws.Column(i).Hidden = true;
                    else
                    {
                        // Width is fitted between a minimum of 20 and a maximum of 200.
                        ws.Column(i).AutoFit(20, 200);
                        ws.Cells[rowCounter, i].Style.Fill.PatternType = ExcelFillStyle.Solid;
                        ws.Cells[rowCounter, i].Style.Fill.BackgroundColor.SetColor(ColorHeader);
                    }
                }

                // Freezes the rows above row 2 and no columns, so the header stays visible while
                // scrolling.
                ws.View.FreezePanes(2, 1);

                // fillSColor persists across cells and rows: with colours off it alternates after
                // each row; with colours on it changes only when a companion cell is found, so
                // cells without one reuse the last colour seen (white before any).
                Color fillSColor = ColorRow2;

                foreach (DataRow dr in source.Rows)
                {
                    rowCounter++;
                    for (int i = 0; i < source.Columns.Count; i++)
                    {
                        DataGridViewCell dgvc = null;
                        bool cRO = source.Columns[i].ReadOnly;
                        // A missing companion value, or one that is not a DataGridViewCell (such
                        // as DBNull), makes the cast throw and leaves dgvc null.
                        if (source.Columns.Contains(BidPreffix + source.Columns[i].ColumnName))
                            try
                            {
                                dgvc = (DataGridViewCell)dr[BidPreffix + source.Columns[i].ColumnName];
                            }
                            catch
                            {

                            }

                        if (areColorsIncluded)
                        {
                            // Companion columns are skipped only when colours are on; with colours
                            // off they are written as ordinary columns.
                            if (source.Columns[i].ColumnName.IndexOf(BidPreffix) == 0)
                                continue;

                            if (dgvc != null)
                            {
                                fillSColor = dgvc.Style.BackColor;
                                // A cell style with no explicit BackColor reports Color.Empty,
                                // which is mapped to white.
                                fillSColor = fillSColor == Color.Empty ? Color.FromArgb(255, 255, 255) : fillSColor;
                            }
                        }

                        // A cell is locked when its column is read-only or, failing that, when its
                        // companion cell is read-only; unlocked cells stay editable after
                        // protection.
                        if (dgvc != null && !cRO)
                            cRO = dgvc.ReadOnly;

                        // Offset(rowCounter - 1, i) from A1 addresses sheet row rowCounter, column
                        // i + 1; for the first data row (rowCounter 2) and i = 0 that is A2.
                        ws.Cells[1, 1].Offset(rowCounter - 1, i).Value = dr[source.Columns[i].ColumnName];
                        ws.Cells[1, 1].Offset(rowCounter - 1, i).Style.Fill.PatternType = ExcelFillStyle.Solid;
                        ws.Cells[1, 1].Offset(rowCounter - 1, i).Style.Fill.BackgroundColor.SetColor(fillSColor);
                        ws.Cells[1, 1].Offset(rowCounter - 1, i).Style.Locked = cRO;
                    }

                    // Example: row 2 white, row 3 ColorRow1, row 4 white.
                    if (!areColorsIncluded)
                        fillSColor = fillSColor == ColorRow1 ? ColorRow2 : ColorRow1;
                }

                // Border and filter span rows 1..rowCounter and columns 1..colCounter, so with
                // colours on a trailing companion column lies outside them.
                ExcelRange data = ws.Cells[1, 1, rowCounter, colCounter];
                data.Style.Border.Top.Style = ExcelBorderStyle.Thin;
                data.Style.Border.Top.Color.SetColor(ColorBorderline);
                data.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                data.Style.Border.Left.Color.SetColor(ColorBorderline);
                data.Style.Border.Right.Style = ExcelBorderStyle.Thin;
                data.Style.Border.Right.Color.SetColor(ColorBorderline);
                data.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
                data.Style.Border.Bottom.Color.SetColor(ColorBorderline);
                data.Style.Border.Diagonal.Style = ExcelBorderStyle.Thin;
                data.Style.Border.Diagonal.Color.SetColor(ColorBorderline);

                // This AutoFilter range is what Import.GetColumnID later searches for to find the
                // header.
                ws.Cells[1, 1, rowCounter, colCounter].AutoFilter = true;

                // The allowances are set before IsProtected; users may sort, filter, insert rows
                // and select unlocked cells, while locked cells reject edits.
                ws.Protection.AllowInsertRows = true;
                ws.Protection.AllowSort = true;
                ws.Protection.AllowSelectUnlockedCells = true;
                ws.Protection.AllowAutoFilter = true;
                ws.Protection.AllowInsertRows = true;
                ws.Protection.IsProtected = true;

                p.Save();
            }
        }

        /// <summary>
        /// Shows an .xlsx save dialog; returns the chosen path, or an empty string for any result
        /// other than OK.
        /// </summary>
        private static string SaveFileName()
        {
            string fileFilterString = "Excel file (*.xlsx)|*.xlsx";

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = fileFilterString;

            if (!(saveFileDialog.ShowDialog() == DialogResult.OK))
                return "";
            string fileName = saveFileDialog.FileName;

            return fileName;
        }

    }

    public class Import
    {
        /// <summary>
        /// Cancelling the dialog leaves the table unchanged; dtFromExcel must already have columns
        /// named like the sheet headers, because values are stored by name.
        /// </summary>
        public static void ImportFromExcel(ref DataTable dtFromExcel)
        {
            string fileName = OpenFileName();
            if (!string.IsNullOrEmpty(fileName))
                ImportFromExcel(fileName, ref dtFromExcel);
        }
        private static string OpenFileName()
        {
            string fileFilterString = "Excel file (*.xlsx)|*.xlsx";

            OpenFileDialog op = new OpenFileDialog();
            op.Filter = fileFilterString;
            if (!(op.ShowDialog() == DialogResult.OK))
                return "";
            string fileName = op.FileName;
            return fileName;
        }

        public static void ImportFromExcel(string fileName, ref DataTable dataTable)
        {
            if (!string.IsNullOrEmpty(fileName))
            {

                // Any exception inside is swallowed, so an error and an empty result look the same
                // to the caller; rows added before a failure stay in dataTable.
                try
                {
                    FileInfo excelFile = new FileInfo(fileName);

                    ExcelPackage excelPackage = new ExcelPackage(excelFile);
                    if (excelPackage == null)
                        return;

                    // Only the worksheet at index 1 is read; other sheets are ignored.
                    ExcelWorksheet xlWorkSheet = excelPackage.Workbook.Worksheets[1];
                    int[] colHeadersRowID = GetColumnID(xlWorkSheet);
                    int rowID = colHeadersRowID[0];
                    int cellId = colHeadersRowID[1];

                    // No filtered cell means no recognisable header, and nothing is imported.
                    if (rowID == -1 || cellId == -1)
                        return;

                    Dictionary<int, string> dictColNames = GetColumnNames(xlWorkSheet, rowID);
                    FillData(xlWorkSheet, dictColNames, rowID, cellId, ref dataTable);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Scans rows 1..99,999 and, within each, columns 1..999 in order, returning {row, column}
        /// of the first cell whose AutoFilter reads true; without one it probes close to 100
        /// million cells before returning {-1, -1}.
        /// </summary>
        private static int[] GetColumnID(ExcelWorksheet sheet)
        {
            for (int i = 1; i < 100000; i++)
            {
                for (int j = 1; j < 1000; j++)
                {
                    if (sheet.Cells[1, 1].Offset(i - 1, j - 1).AutoFilter)
                        return new int[] { i, j };
                }
            }
            return new int[] { -1, -1 };
        }

        /// <summary>
        /// Reads header texts from column 1 of the header row, not from the column GetColumnID
        /// found, up to column 999, stopping at the first empty cell; keys are 1-based sheet
        /// columns. Headers A, blank, B yield only {1: A}, so a blank column left by a skipped
        /// companion column hides every column after it.
        /// </summary>
        private static Dictionary<int, string> GetColumnNames(ExcelWorksheet sheet, int rowColumnHeadersID)
        {
            Dictionary<int, string> columnNames = new Dictionary<int, string>();
            for (int i = 1; i < 1000; i++)
            {
                if (sheet.Cells[rowColumnHeadersID, i].Value == null)
                    break;

                string cellValue = sheet.Cells[rowColumnHeadersID, i].Value.ToString();

                columnNames.Add(i, cellValue);
            }
            return columnNames;
        }

        private static void FillData(ExcelWorksheet sheet, Dictionary<int, string> columnNames,
                                     int rowColumnHeadersID, int columnID, ref DataTable dt)
        {
            // Reads the data rows under the header and stops at the first row with all cells
            // empty.
            for (int j = 1; ; j++)
            {
                bool isEmptyRecord = true;
                DataRow newRow = dt.NewRow();
                foreach (KeyValuePair<int, string> kvp in columnNames)
                {
                    try
                    {
                        int colID = kvp.Key;

                        // Row rowColumnHeadersID + j, column columnID + colID - 1; with the anchor
                        // at A1, j = 1 and key 3 read C2.
                        object sheetCellValue = sheet.Cells[rowColumnHeadersID, columnID].Offset(j, colID - 1).Value;

                        if (sheetCellValue != null && !string.IsNullOrEmpty(sheetCellValue.ToString()))
                        {
                            // The flag is cleared before the store, so a row still counts as
                            // non-empty when dt lacks the header name and the throwing store is
                            // skipped.
                            isEmptyRecord = false;
                            newRow[kvp.Value] = sheetCellValue;
                        }
                    }
                    catch (Exception)
                    { 
                    }
                }

                if (isEmptyRecord)
                    return;

                // Rows are appended to existing ones, so repeated imports accumulate.
                dt.Rows.Add(newRow);
            }
        }
    }
}
