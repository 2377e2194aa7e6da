/*
 * Decides whether a layer at a wall-join corner connects to a layer on the inner-corner side. It
 * collects the row run and the column run of layers sharing the cell's function just outside the
 * core, pairs the two runs in a boolean matrix, and fills that matrix leftward. The cell's entry
 * is then looked up in the matrix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    public class SameFunctionManyLayersConnectionHelper
    {
        public static bool ConnectOnInnerCorner(JoinTableCell[,] table, int row, int column)
        {
            try
            {
                var coreStartRow = -1;
                // Keeps the first row whose layer is in the core boundary. The condition stops
                // later core rows from overwriting it, and with no core row the value stays -1 and
                // the run is empty.
                for (var i = 0; i < table.GetLength(0); i++)
                {
                    if (table[i, 0].RowLayer.IsInCoreBoundary && coreStartRow == -1)
                    {
                        coreStartRow = i;
                    }
                }
                var sameFunctionLayersToInnerCornerSide = new List<int>();
                var cell = table[row, column];
                // Walks from the row just outside the core toward row 0 and stops at the first
                // function change, so the run holds contiguous rows, nearest to the core first.
                for (var currentRow = coreStartRow - 1; currentRow >= 0; currentRow--)
                {
                    var currentCell = table[currentRow, column];
                    if (currentCell.RowLayer.Layer.Function == cell.RowLayer.Layer.Function)
                    {
                        sameFunctionLayersToInnerCornerSide.Add(currentRow);
                    }
                    else
                    {
                        break;
                    }
                }

                var coreStartColumn = -1;
                for (var i = 0; i < table.GetLength(1); i++)
                {
                    if (table[0, i].ColumnLayer.IsInCoreBoundary && coreStartColumn == -1)
                    {
                        coreStartColumn = i;
                    }
                }

                var sameFunctionLayersToInnerCornerSideOnColumn = new List<int>();
                for (var currentColumn = coreStartColumn - 1; currentColumn >= 0; currentColumn--)
                {
                    var currentSearchCell = table[row, currentColumn];
                    // The column layers are compared with the cell's row-layer function, so both
                    // runs share one function.
                    if (currentSearchCell.ColumnLayer.Layer.Function == cell.RowLayer.Layer.Function)
                    {
                        sameFunctionLayersToInnerCornerSideOnColumn.Add(currentColumn);
                    }
                    else
                    {
                        break;
                    }
                }

                // The matrix is indexed by position in the reversed runs, so the table's row and
                // column are mapped to those positions; a layer outside a run yields false.
                var connectionMatrix = Connect(sameFunctionLayersToInnerCornerSide, sameFunctionLayersToInnerCornerSideOnColumn);
                FinnishConnectionMatrix(connectionMatrix);
                var rowPosition = sameFunctionLayersToInnerCornerSide.IndexOf(row);
                var columnPosition = sameFunctionLayersToInnerCornerSideOnColumn.IndexOf(column + 1);
                return rowPosition >= 0 && columnPosition >= 0 && connectionMatrix[rowPosition, columnPosition];
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// In each row, scanning right to left, every cell to the left of the rightmost true
        /// becomes true. For example, row [F,T,F] becomes [T,T,F].
        /// </summary>
        private static void FinnishConnectionMatrix(bool[,] connectionMatrix)
        {
            for (var currentRow = 0; currentRow < connectionMatrix.GetLength(0); currentRow++)
            {
                var reachedTrue = false;
                for (var currentColumn = connectionMatrix.GetLength(1) - 1; currentColumn >= 0; currentColumn--)
                {
                    if (connectionMatrix[currentRow, currentColumn])
                    {
                        reachedTrue = true;
                    }
                    if (reachedTrue)
                    {
                        connectionMatrix[currentRow, currentColumn] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Both lists are reversed in place, so the caller's IndexOf sees outermost-first order.
        /// Cells pair diagonally, and any extra layers in the longer run join the last layer of the
        /// shorter one. For example, 2 row layers and 3 column layers set [0,0], [1,1] and [1,2].
        /// If the row run is empty while the column run is not, index -1 throws and the caller
        /// returns false.
        /// </summary>
        private static bool[,] Connect(List<int> sameFunctionLayersToInnerCornerSide,
            List<int> sameFunctionLayersToInnerCornerSideOnColumn)
        {
            sameFunctionLayersToInnerCornerSide.Reverse();
            sameFunctionLayersToInnerCornerSideOnColumn.Reverse();
            var connectionMatrix = new bool[sameFunctionLayersToInnerCornerSide.Count, sameFunctionLayersToInnerCornerSideOnColumn.Count];

            for (var column = 0; column < sameFunctionLayersToInnerCornerSide.Count; column++)
            {
                if (sameFunctionLayersToInnerCornerSideOnColumn.Count > column)
                {
                    connectionMatrix[column, column] = true;
                }
            }

            for (var row = sameFunctionLayersToInnerCornerSide.Count; row < sameFunctionLayersToInnerCornerSideOnColumn.Count; row++)
            {
                connectionMatrix[sameFunctionLayersToInnerCornerSide.Count - 1, row] = true;
            }

            for (var column = sameFunctionLayersToInnerCornerSideOnColumn.Count; column < sameFunctionLayersToInnerCornerSide.Count; column++)
            {
                connectionMatrix[column, sameFunctionLayersToInnerCornerSideOnColumn.Count - 1] = true;
            }
            return connectionMatrix;
        }
    }
}
