/*
 * Turns the bordered cells of an analyzed Excel sheet into Revit-space border segments and then
 * joins touching segments into longer lines. Provide walks every row and cell and hands each
 * bordered cell, or the first cell of a merged range, to CalculateCellBorder. CalculateCellBorder
 * asks GetValidBorderPositions which sides lie on the outer edge of the range and builds one
 * segment per drawn side from the cell's corner point and size. ConnectBorders then groups the
 * segments by style and by shared X or Y, orders them, and chains segments whose end meets the
 * next start.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using System;
using BrinoNo.Geometry;

namespace BrinoNo.Revit.Excel2R.Models.TableBuilders.LinesBuilder
{
    /// <summary>
    /// Builds a LinesCollection from one ESheetInfo; any exception during the build makes Provide
    /// return null instead of a partial result.
    /// </summary>
    public class SheetLinesExtractor : IValueProvider<ESheetInfo, LinesCollection>
    {
        public LinesCollection Provide(ESheetInfo sheetInfo)
        {
            try
            {
                LinesCollection linesCollection = new LinesCollection();

                for (int i = 0; i < sheetInfo.Data.Count(); i++)
                {
                    ERow eRow = sheetInfo.Data.ElementAt(i);
                    for (int j = 0; j < eRow.Cells.Count(); j++)
                    {
                        ECell eCell = eRow.Cells.ElementAt(j);
                        // Cells inside a merged range that are not its first cell are skipped,
                        // because the first cell's call to CalculateCellBorder already covers
                        // every cell of the range; unmerged cells pass whenever they have a
                        // border.
                        if (eCell.Cell.HasBorder() &&
                            !(eCell.Cell.Merge
                            && eCell.Cell.IsFirstInMergeRange() == false
                            )
                            )
                        {
                            // Both bottom and top segments go to the horizontal list, so the edge
                            // shared by two stacked cells can arrive twice; GroupLinesByY later
                            // drops copies that AreEqual reports as equal.
                            var cellBorder = CalculateCellBorder(sheetInfo.Data, eCell);
                            if (!CollectionUtils.IsNullOrEmptyIList(cellBorder?.BstyleB))
                            {
                                linesCollection.HorizontaLines.AddRange(cellBorder?.BstyleB);
                            }
                            if (!CollectionUtils.IsNullOrEmptyIList(cellBorder?.BstyleT))
                            {
                                linesCollection.HorizontaLines.AddRange(cellBorder?.BstyleT);
                            }
                            if (!CollectionUtils.IsNullOrEmptyIList(cellBorder?.BstyleL))
                            {
                                linesCollection.VerticalLines.AddRange(cellBorder?.BstyleL);
                            }
                            if (!CollectionUtils.IsNullOrEmptyIList(cellBorder?.BstyleR))
                            {
                                linesCollection.VerticalLines.AddRange(cellBorder?.BstyleR);
                            }
                            if (!CollectionUtils.IsNullOrEmptyIList(cellBorder?.BstyleDD))
                            {
                                linesCollection.DiagonalDownLines.AddRange(cellBorder.BstyleDD);
                            }
                            if (!CollectionUtils.IsNullOrEmptyIList(cellBorder?.BstyleDU))
                            {
                                linesCollection.DiagonalDownLines.AddRange(cellBorder.BstyleDU);
                            }
                        }

                    }
                }
                // Joining runs once, after every cell has been collected, so segments from
                // neighbouring cells can be chained together.
                linesCollection = ConnectBorders(linesCollection);
                return linesCollection;
            }
            catch { }
            // Reached only when the try block throws; the exception is swallowed.
            return null;
        }
        /// <summary>
        /// Adding this vector moves a point toward +X, so it is used to step across a column's
        /// width.
        /// </summary>
        XYZ _leftDir = new XYZ(1, 0, 0);
        /// <summary>
        /// Adding this vector moves a point toward -Y, so rows go downward from a cell's LTP
        /// corner.
        /// </summary>
        XYZ _topDir = new XYZ(0, -1, 0);
        /// <summary>
        /// Collects styled segments for one cell, or for every cell of its merged range. Any
        /// exception returns whatever was gathered up to that point.
        /// </summary>
        private CellBorder CalculateCellBorder(IEnumerable<ERow> allRows, ECell cell)
        {
            CellBorder cellBorder = new CellBorder();
            try
            {
                List<ERow> mergeInfo = cell.Cell.MergedRangeInfo();
                if (CollectionUtils.IsNullOrEmptyIList(mergeInfo))
                {
                    // An unmerged cell is wrapped as a one-row, one-cell range, so the edge test
                    // below treats it as its own range and allows all four sides.
                    mergeInfo = new List<ERow>
                    {
                        new ERow
                        {
                            Row = cell.ParentRow.Row,
                            Cells = new List<ECell>{cell}
                        }
                    };
                }
                foreach (var row in mergeInfo)
                {
                    // Merge info supplies only row IDs and addresses, so the matching row and cell
                    // are looked up again in the sheet data to get their positions and sizes.
                    // Entries missing from the data are skipped.
                    var ctmpRow = allRows.FirstOrDefault(x => x.Row.RowID == row.Row.RowID);
                    if (ctmpRow is null)
                    {
                        continue;
                    }
                    foreach (var ctmp in row.Cells)
                    {
                        var refCell = ctmpRow.Cells.FirstOrDefault(x => x.Cell.Address == ctmp.Cell.Address);
                        if (refCell is null)
                        {
                            continue;
                        }
                        // Worked example: with LTP (0,0), width 2 ft and height 1 ft, the bottom
                        // segment runs from (0,-1) to (2,-1), top from (0,0) to (2,0), left from
                        // (0,0) to (0,-1), and right from (2,0) to (2,-1).
                        var res = GetValidBorderPositions(refCell, mergeInfo);
                        if (res.Bottom)
                        {
                            cellBorder.BstyleB.Add(new BorderLine()
                            {
                                Style = refCell.Cell.BstyleB(),
                                SP = refCell.LTP + _topDir * refCell.ParentRow.RowHeightIfFt,
                                EP = refCell.LTP + _topDir * refCell.ParentRow.RowHeightIfFt + _leftDir * refCell.ColumnWidthInFt
                            });
                        }
                        if (res.Top)
                        {
                            cellBorder.BstyleT.Add(new BorderLine()
                            {
                                Style = refCell.Cell.BstyleT(),
                                SP = refCell.LTP,
                                EP = refCell.LTP + _leftDir * refCell.ColumnWidthInFt
                            });
                        }
                        if (res.Left)
                        {
                            cellBorder.BstyleL.Add(new BorderLine()
                            {
                                Style = refCell.Cell.BstyleL(),
                                SP = refCell.LTP,
                                EP = refCell.LTP + _topDir * refCell.ParentRow.RowHeightIfFt
                            });
                        }
                        if (res.Right)
                        {
                            cellBorder.BstyleR.Add(new BorderLine()
                            {
                                Style = refCell.Cell.BstyleR(),
                                SP = refCell.LTP + _leftDir * refCell.ColumnWidthInFt,
                                EP = refCell.LTP + _leftDir * refCell.ColumnWidthInFt + _topDir * refCell.ParentRow.RowHeightIfFt
                            });
                        }

                        // Diagonals are not filtered by range edge. Each cell of a merged range
                        // that has a diagonal style adds its own corner-to-corner segment.
                        if (refCell.Cell.BstyleDU() != 0)
                        {
                            cellBorder.BstyleDU.Add(new BorderLine()
                            {
                                Style = refCell.Cell.BstyleDU(),
                                SP = refCell.LTP,
                                EP = refCell.RBP
                            });
                        }
                        if (refCell.Cell.BstyleDD() != 0)
                        {
                            cellBorder.BstyleDD.Add(new BorderLine()
                            {
                                Style = refCell.Cell.BstyleDD(),
                                SP = refCell.LBP,
                                EP = refCell.RTP
                            });
                        }
                    }

                }
            }
            catch { }
            return cellBorder;
        }

        /// <summary>
        /// Sets a side flag only when the cell has a nonzero style on that side and the side lies
        /// on the outer edge of the range. Flags not set stay false.
        /// </summary>
        CellBorderAvailablePositions GetValidBorderPositions(ECell c, List<ERow> mergeInfo)
        {
            var dudd = new CellBorderAvailablePositions();
            var bt = true;
            var bb = true;
            var bl = true;
            var br = true;
            // Top means the cell is in the first merge row and bottom means it is in the last.
            // Left or right means it is the first or last cell of some row. For example, in a 2x2
            // range A1:B2, cell B1 gets top and right only.
            if (!CollectionUtils.IsNullOrEmptyIList(mergeInfo))
            {
                bt = mergeInfo[0].Cells.Any(x => x.Cell.Address == c.Cell.Address);
                bb = mergeInfo.LastOrDefault().Cells.Any(x => x.Cell.Address == c.Cell.Address);
                bl = mergeInfo.Any(x => x.Cells.ElementAt(0).Cell.Address == c.Cell.Address);
                br = mergeInfo.Any(x => x.Cells.LastOrDefault().Cell.Address == c.Cell.Address);
            }
            if (c.Cell.BstyleB() != 0)
            {
                dudd.Bottom = bb;
            }
            if (c.Cell.BstyleT() != 0)
            {
                dudd.Top = bt;
            }
            if (c.Cell.BstyleL() != 0)
            {
                dudd.Left = bl;
            }
            if (c.Cell.BstyleR() != 0)
            {
                dudd.Right = br;
            }

            return dudd;
        }
        /// <summary>
        /// Diagonal lists are passed on as they are. Vertical and horizontal segments are split
        /// first by Style, so lines of different styles are never joined, and then by position
        /// before chaining.
        /// </summary>
        LinesCollection ConnectBorders(LinesCollection linesCollection)
        {
            LinesCollection newCol = new LinesCollection();
            newCol.DiagonalDownLines = linesCollection.DiagonalDownLines;
            newCol.DiagonalUpLines = linesCollection.DiagonalUpLines;

            if (!CollectionUtils.IsNullOrEmptyIList(linesCollection.VerticalLines))
            {
                var groupByStyle = linesCollection.VerticalLines.GroupBy(x => x.Style);
                foreach (var v in groupByStyle)
                {
                    var groupedByX = GroupLinesByX(v.ToList());
                    foreach (var item in groupedByX)
                    {
                        var newGroups = ConnectBorders(item);
                        if(newGroups != null)
                        {
                            newCol.VerticalLines.AddRange(newGroups);
                        }
                    }
                }
            }
            if (!CollectionUtils.IsNullOrEmptyIList(linesCollection.HorizontaLines))
            {
                var groupByStyle = linesCollection.HorizontaLines.GroupBy(x => x.Style);
                foreach (var v in groupByStyle)
                {
                    var groupedByY = GroupLinesByY(v.ToList());
                    foreach (var item in groupedByY)
                    {
                        var newGroups = ConnectBorders(item);
                        if (newGroups != null)
                        {
                            newCol.HorizontaLines.AddRange(newGroups);
                        }
                    }
                }
            }
            return newCol;
        }
        /// <summary>
        /// Expects the lines ordered so that each one can continue the one before it. Merges a run
        /// where the EP of the current segment matches the SP of the next within 0.0001, for
        /// example (0,0)-(0,-1) followed by (0,-1)-(0,-2) becomes (0,0)-(0,-2).
        /// </summary>
        List<BorderLine> ConnectBorders(List<BorderLine> lines)
        {
            List<BorderLine> newLines = new List<BorderLine>();
            try
            {
                if (lines.Count > 1)
                {
                    var cur = lines[0];
                    for (int i = 1; i < lines.Count; i++)
                    {
                        // On a match the current segment's EP is extended, and the same check then
                        // runs against the following segment.
                        if (cur.EP.IsTwoPointsEqualByDoubleComparison(lines[i].SP, 0.0001))
                        {
                            cur.EP = lines[i].EP;
                            continue;
                        }
                        else
                        {
                            newLines.Add(cur);
                            cur = lines[i];
                        }
                    }
                    newLines.Add(cur);
                }
                else
                {
                    // Lists with zero or one line need no joining and are returned unchanged.
                    return lines;
                }
            }
            catch { }
            // If an exception occurs, only the lines pushed before it are returned.
            return newLines;
        }

        /// <summary>
        /// Buckets vertical segments by SP.X, matching each segment against the X of the first
        /// segment in a bucket. Segments that AreEqual reports as equal to one already stored are
        /// dropped.
        /// </summary>
        List<List<BorderLine>> GroupLinesByX(List<BorderLine> verticalLines)
        {
            var res = new List<List<BorderLine>>();
            var xGroupedCollection = new List<Tuple<double, List<BorderLine>>>();
            foreach (var v in verticalLines)
            {
                var r = xGroupedCollection.Find(x => v.SP.X.IsDoublesEqual(x.Item1));
                if (r is Tuple<double, List<BorderLine>> a)
                {
                    if (!a.Item2.Any(x => x.AreEqual(v)))
                    {
                        a.Item2.Add(v);
                    }
                }
                else
                {
                    xGroupedCollection.Add(Tuple.Create(v.SP.X, new List<BorderLine> { v }));
                }
            }

            // Buckets are ordered left to right. Inside each bucket the highest SP comes first,
            // which fits a vertical SP being its top end, so consecutive cells chain downward.
            xGroupedCollection = xGroupedCollection.OrderBy(x => x.Item1).ToList();
            foreach (var v in xGroupedCollection)
            {
                res.Add(v.Item2.OrderByDescending(x => x.SP.Y).ToList());
            }
            return res;
        }
        /// <summary>
        /// Does the same as GroupLinesByX for horizontal segments, keyed on SP.Y.
        /// </summary>
        List<List<BorderLine>> GroupLinesByY(List<BorderLine> horizontalLines)
        {
            var res = new List<List<BorderLine>>();
            var yGroupedCollection = new List<Tuple<double, List<BorderLine>>>();
            foreach (var v in horizontalLines)
            {
                var r = yGroupedCollection.Find(x => v.SP.Y.IsDoublesEqual(x.Item1));
                if (r is Tuple<double, List<BorderLine>> a)
                {
                    if (!a.Item2.Any(x => x.AreEqual(v)))
                    {
                        a.Item2.Add(v);
                    }
                }
                else
                {
                    yGroupedCollection.Add(Tuple.Create(v.SP.Y, new List<BorderLine> { v }));
                }
            }

            // Rows are ordered top to bottom. Inside a row, segments go by ascending SP.X, since a
            // horizontal SP is its left end, so neighbours chain left to right.
            yGroupedCollection = yGroupedCollection.OrderByDescending(x => x.Item1).ToList();
            foreach (var v in yGroupedCollection)
            {
                res.Add(v.Item2.OrderBy(x => x.SP.X).ToList());
            }
            return res;
        }
    }
    /// <summary>
    /// Holds the result of GetValidBorderPositions. A true flag means that side is drawn, and all
    /// flags start false.
    /// </summary>
    public class CellBorderAvailablePositions
    {
        public bool Bottom { get; set; }
        public bool Top { get; set; }
        public bool Left { get; set; }
        public bool Right { get; set; }
    }
}
