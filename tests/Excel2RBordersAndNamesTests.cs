/*
 * Writes a one-sheet workbook with an upward diagonal border in A1 and a downward one in B1, draws
 * it into a project set to imperial units, and checks the diagonal lines placed and the name of
 * the text note type made for the cell text. The workbook goes to a uniquely named temporary file,
 * and the finally block deletes it even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using Xunit;

namespace BrinoNo.Tests
{
    public class Excel2RBordersAndNamesTests
    {
        [Fact]
        public void DiagonalsRunTheirWayAndImperialTextTypesAreNamedInInches()
        {
            UIApplication uiApp = Excel2RTests.OpenProject(out Document document);
            // Switched before the table is drawn, so the imperial setting is in force when the
            // text note types are created.
            document.DisplayUnitSystem = DisplayUnit.IMPERIAL;
            string path = Path.Combine(Path.GetTempPath(), "Excel2R-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                using (var package = new ExcelPackage())
                {
                    var sheet = package.Workbook.Worksheets.Add("Costs");
                    sheet.Cells["A1"].Value = "Up";
                    sheet.Cells["B1"].Value = "Down";
                    sheet.Cells["A1"].Style.Border.DiagonalUp = true;
                    sheet.Cells["B1"].Style.Border.DiagonalDown = true;
                    sheet.Cells["A1:B1"].Style.Border.Diagonal.Style = ExcelBorderStyle.Thin;
                    package.SaveAs(new FileInfo(path));
                }
                View view = Excel2RTests.DrawTable(uiApp, path);

                // One diagonal in each cell: up from A1's bottom-left corner, down from B1's top-left.
                var diagonals = Excel2RTests.InView<CurveElement>(document, view)
                    .Select(l => ((LocationCurve)l.Location).Curve)
                    .Select(c => new { Left = Math.Min(c.GetEndPoint(0).X, c.GetEndPoint(1).X), D = c.GetEndPoint(1) - c.GetEndPoint(0) })
                    .Where(c => Math.Abs(c.D.X) > 1e-9 && Math.Abs(c.D.Y) > 1e-9)
                    .OrderBy(c => c.Left).ToList();
                // The query keeps only lines with both an X and a Y component, which leaves out
                // the horizontal and vertical border lines; sorting by the left end puts A1's line
                // first.
                Assert.Equal(2, diagonals.Count);
                Assert.True(diagonals[1].Left > diagonals[0].Left + 1e-6);
                // The sign of X times Y does not depend on which end comes first: an upward line
                // such as (1,1) or (-1,-1) gives 1, and a downward one such as (1,-1) gives -1.
                Assert.Equal(new[] { 1, -1 }, diagonals.Select(c => Math.Sign(c.D.X * c.D.Y)));

                var names = Excel2RTests.InView<TextNote>(document, view).Select(n => n.TextNoteType.Name).Distinct().ToList();
                // Distinct leaves one name, so the notes of both cells share a single text type.
                Assert.Equal(new[] { "E2R 29/256 (11pt) Calibri  RGB 0-0-0" }, names);
            }
            finally
            {
                if (File.Exists(path)) File.Delete(path);
            }
        }
    }
}
