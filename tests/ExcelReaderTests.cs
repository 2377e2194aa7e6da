/*
 * Tests the Excel reading, export and import code against workbooks that EPPlus writes into a
 * temporary folder. WriteTable builds one workbook whose styled "Table" sheet is read back through
 * a sheet provider built from a reader and a sheets collector; the first test checks values,
 * fonts, borders, fills, merges, a row height and a hidden column one by one. The other tests send
 * DataTables through Export.ExportToExcel and Import.ImportFromExcel, and some reopen the exported
 * file through the same provider chain to check cell values and borders. xUnit makes a new
 * instance for each test, so each test gets its own folder, which Dispose deletes.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.DataAccess;
using BrinoNo.Revit.ExcelReader.DataAccess.Readers;
using BrinoNo.Revit.ExcelReader.DataAccess.SheetsReaders;
using BrinoNo.Revit.ExcelReader.ExcelExportImport;
using BrinoNo.Revit.ExcelReader.Style;
using OfficeOpenXml;
using Xunit;
using EpBorder = OfficeOpenXml.Style.ExcelBorderStyle;
using EpFill = OfficeOpenXml.Style.ExcelFillStyle;

namespace BrinoNo.Tests
{
    public class ExcelReaderTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format is 32 hex digits with no dashes, so the folder of each test
        /// instance has a unique name and runs never share files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "ExcelReaderTests_" + Guid.NewGuid().ToString("N"));

        public ExcelReaderTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // Cleanup errors, such as a file still held open, are swallowed so that they cannot
            // fail a test that has already passed.
            try { Directory.Delete(_folder, true); } catch { }
        }

        private string WriteTable()
        {
            string path = Path.Combine(_folder, "table.xlsx");
            using (var p = new ExcelPackage(new FileInfo(path)))
            {
                // "Other" is added first so that "Table" is not the first sheet, and the provider
                // has to find the sheet by its name.
                p.Workbook.Worksheets.Add("Other");
                var ws = p.Workbook.Worksheets.Add("Table");
                ws.Cells["A1"].Value = "Name";
                ws.Cells["A1"].Style.Font.Bold = true;
                ws.Cells["B1"].Value = 42.5;
                ws.Cells["B1"].Style.Numberformat.Format = "0.00";
                ws.Cells["B1"].Style.Border.Bottom.Style = EpBorder.Thin;
                ws.Cells["A2"].Value = "Filled";
                ws.Cells["A2"].Style.Fill.PatternType = EpFill.Solid;
                ws.Cells["A2"].Style.Fill.BackgroundColor.SetColor(Color.FromArgb(255, 0, 176, 80));
                ws.Cells["B2"].Style.Border.Diagonal.Style = EpBorder.Medium;
                ws.Cells["B2"].Style.Border.DiagonalUp = true;
                // A3:B4 is merged first and the value is then put in A3, its top-left cell; the
                // test expects that value to come back as the merged range's value.
                ws.Cells["A3:B4"].Merge = true;
                ws.Cells["A3"].Value = "Merged";
                // The thick bottom border runs along row 4 inside the merge, so the test can read
                // it back from B4, a covered cell of the merged range.
                ws.Cells["A4:B4"].Style.Border.Bottom.Style = EpBorder.Thick;
                // The rule covers only C1:C2 and applies only to non-blank cells; C1 is given "x",
                // so its red fill and dashed left border come only from the rule, while C3 lies
                // outside the range.
                var rule = ws.ConditionalFormatting.AddNotContainsBlanks(new ExcelAddress("C1:C2"));
                rule.Style.Fill.BackgroundColor.Color = Color.FromArgb(255, 255, 0, 0);
                rule.Style.Border.Left.Style = EpBorder.Dashed;
                ws.Cells["C1"].Value = "x";
                ws.Row(2).Height = 30;
                ws.Column(2).Hidden = true;
                p.Save();
            }
            return path;
        }

        [Fact]
        public void SheetIsReadWithValuesFontsBordersMergesAndFills()
        {
            string path = WriteTable();
            var sheetProvider = new EReaderSheetProvider(new EReaderSheetsProvider(new EReaderPackExcelReader(), new EReaderPackSheetsCollector()));

            EReaderWsheet sheet = sheetProvider.Provide(new FileAndSheetName { FilePath = path, SheetName = "Table" });

            Assert.Equal("Table", sheet.Name);
            Assert.Equal(path, sheet.Uri);
            // The expected extent is A1 to C4: the merge and its border reach row 4, and C1's
            // value reaches column 3.
            Assert.Equal(new[] { 1, 1, 4, 3 }, new[] { sheet.Dimension.Start.Row, sheet.Dimension.Start.Column, sheet.Dimension.End.Row, sheet.Dimension.End.Column });
            Assert.Null(sheetProvider.Provide(new FileAndSheetName { FilePath = path, SheetName = "Missing" }));

            EReaderRange a1 = sheet.Cells[1, 1];
            Assert.Equal("Name", a1.Value);
            Assert.True(a1.Style.Font.Bold);
            Assert.False(sheet.Cells["A2"].Style.Font.Bold);
            // The expected text is 42.5 formatted with "0.00" in the current culture, so the
            // decimal separator matches on any machine.
            Assert.Equal(42.5.ToString("0.00"), ((EReaderRangeB)sheet.Cells["B1"]).Text);

            EReaderRange b1 = sheet.Cells["B1"];
            Assert.Equal(ExcelBorderStyle.Thin, b1.GetAppliedBorderStyle(eStyleClass.Bottom));
            Assert.Equal(ExcelBorderStyle.None, b1.GetAppliedBorderStyle(eStyleClass.Top));
            Assert.True(b1.HasBorder());
            Assert.False(a1.HasBorder());
            Assert.Equal(ExcelBorderStyle.Thick, sheet.Cells[4, 2].GetAppliedBorderStyle(eStyleClass.Bottom));

            EReaderRange b2 = sheet.Cells["B2"];
            Assert.Equal(ExcelBorderStyle.Medium, b2.GetAppliedBorderStyle(eStyleClass.DiagonalUp));
            Assert.Equal(ExcelBorderStyle.None, b2.GetAppliedBorderStyle(eStyleClass.DiagonalDown));

            Assert.Equal("FF00B050", sheet.Cells["A2"].GetAppliedFillColorString());
            Assert.False(a1.HasFillColor());

            EReaderRange c1 = sheet.Cells["C1"];
            Assert.Equal("FFFF0000", c1.GetAppliedFillColorString());
            Assert.Equal(ExcelBorderStyle.Dashed, c1.GetAppliedBorderStyle(eStyleClass.Left));
            Assert.Equal(ExcelBorderStyle.None, sheet.Cells["C3"].GetAppliedBorderStyle(eStyleClass.Left));

            Assert.Equal(new[] { "A3:B4" }, sheet.MergedCells.ToArray());
            Assert.True(sheet.Cells["A3"].Merge);
            Assert.True(((EReaderRangeB)sheet.Cells["B4"]).Merge);
            Assert.False(a1.Merge);
            EReaderRange merged = sheet.Cells[sheet.MergedCells.ElementAt(0)];
            Assert.Equal(new[] { 3, 1, 4, 2 }, new[] { merged.Start.Row, merged.Start.Column, merged.End.Row, merged.End.Column });
            // A multi-cell range may return its value as a 2D array, so the top-left element [0,
            // 0] is compared when that happens.
            Assert.Equal("Merged", merged.Value is object[,] values ? values[0, 0] : merged.Value);

            Assert.Equal(30, sheet.Row(2).Height);
            Assert.True(sheet.Column(2).Hidden);
        }

        [Fact]
        public void ExportedTableImportsBack()
        {
            string path = Path.Combine(_folder, "export.xlsx");
            var source = new DataTable("Marks");
            source.Columns.Add("Mark");
            source.Columns.Add("Count");
            source.Rows.Add("W1", "3");
            source.Rows.Add("W2", "5");

            Export.ExportToExcel(source, path);
            // Clone copies only the columns, so target starts with no rows and everything in it
            // comes from the file.
            var target = source.Clone();
            Import.ImportFromExcel(path, ref target);

            Assert.Equal(new[] { "W1|3", "W2|5" }, target.Rows.Cast<DataRow>().Select(r => r["Mark"] + "|" + r["Count"]).ToArray());

            var sheet = new EReaderSheetProvider(new EReaderSheetsProvider(new EReaderPackExcelReader(), new EReaderPackSheetsCollector()))
                .Provide(new FileAndSheetName { FilePath = path, SheetName = "Marks" });
            // With a header row and two data rows, B3 is the bottom-right cell of the table, and
            // the test checks that it has a thin right border.
            Assert.Equal(ExcelBorderStyle.Thin, sheet.Cells["B3"].GetAppliedBorderStyle(eStyleClass.Right));
        }

        [Fact]
        public void ImportReadsRowsPastTheThousandth()
        {
            string path = Path.Combine(_folder, "long.xlsx");
            var source = new DataTable("Marks");
            source.Columns.Add("Mark");
            // 1001 rows go one past a thousand, so a reader that stops at row 1000 would fail the
            // count.
            for (int i = 1; i <= 1001; i++) source.Rows.Add("W" + i);

            Export.ExportToExcel(source, path);
            var target = source.Clone();
            Import.ImportFromExcel(path, ref target);

            Assert.Equal(1001, target.Rows.Count);
            // Rows[1000] is the 1001st row, the one past the thousandth.
            Assert.Equal("W1001", target.Rows[1000]["Mark"]);
        }

        [Fact]
        public void ColourExportBordersTheColumnsAfterAHelperColumn()
        {
            string path = Path.Combine(_folder, "colours.xlsx");
            var source = new DataTable("Marks");
            source.Columns.Add("Mark");
            source.Columns.Add("dgvc_Mark", typeof(object));
            source.Columns.Add("Count");
            // The flag is set and a dgvc_ column of type object sits between Mark and Count, so
            // the export takes the colour path with a helper column in the middle.
            source.ExtendedProperties[Export.BidColorsIncluded] = true;
            source.Rows.Add("W1", null, "3");

            Export.ExportToExcel(source, path);

            var sheet = new EReaderSheetProvider(new EReaderSheetsProvider(new EReaderPackExcelReader(), new EReaderPackSheetsCollector()))
                .Provide(new FileAndSheetName { FilePath = path, SheetName = "Marks" });
            // Count's value is expected in column C, and C2 must still get the thin right border,
            // so the column after the helper column is bordered like the others.
            Assert.Equal("3", sheet.Cells["C2"].Value);
            Assert.Equal(ExcelBorderStyle.Thin, sheet.Cells["C2"].GetAppliedBorderStyle(eStyleClass.Right));
        }
    }
}
