/*
 * Works out which layer of one wall meets each layer of another wall at a joint, using a grid of
 * cells with one cell per pair of layers: rows hold one wall's layers and columns the other's.
 * Each cell keeps a RowConnection and a ColumnConnection state. A resolve step sweeps layers by
 * function (Structure, Substrate, Insulation, Finish1, Finish2), core layers first and then layers
 * on either side, and marks cells as passed, connected or occupied. Rows or columns that never
 * stop are then joined at their crossings. The lookup methods walk the resolved row or column of a
 * given layer and return the layer where it stops. Cells are changed in place, so each step builds
 * on the states left by the steps before it.
 */
using BrinoNo.CompoundStructureExtensions.Classes;
using Autodesk.Revit.DB;
using System.Diagnostics;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.LayerJoins
{
    /// <summary>
    /// A row's layer is read from column 0 and a column's layer from row 0, so every cell of a row
    /// is expected to share one RowLayer and every cell of a column one ColumnLayer.
    /// </summary>
    public class JoinTable
    {
        /// <summary>
        /// Cells are the caller's objects and are changed in place, so the caller's array sees
        /// every state written here.
        /// </summary>
        private JoinTableCell[,] _table;
        /// <summary>
        /// Picks whether rows or columns are resolved first within each function step of Resolve.
        /// </summary>
        private bool _currentWallIsLInLJoin = false;

        public JoinTable(JoinTableCell[,] table, bool currentWallIsLInLJoin)
        {
            _currentWallIsLInLJoin = currentWallIsLInLJoin;
            _table = table;
        }

        /// <summary>
        /// Resolves the table, finds the row for the given layer and walks it from column 0. Pass
        /// remembers that column's layer and goes on, Connects returns that column's layer, and
        /// AlreadyOccupied stops only if its column already holds a connection. Any other state
        /// stops at the last remembered layer. For example, the states Pass, Pass, None return the
        /// layer of column 1. It returns the input layer when no row matches or anything throws.
        /// </summary>
        public CompoundStructureLayerInfo GetConnectedLayer(CompoundStructureLayerInfo currentWallLayer)
        {
            try
            {
                // Resolution runs on every call and keeps writing into the same cells, so a second
                // call starts from the states the first one left.
                Resolve();
                Print();

                for (int index = 0; index < _table.GetLength(0); index++)
                {
                    // A row matches on equal LayerId when neither layer is virtual, or when a
                    // non-virtual row layer reports EqualsTo the given layer.
                    if (_table[index, 0].RowLayer.Layer.LayerId == currentWallLayer.Layer.LayerId && !_table[index, 0].RowLayer.IsVirtualLayer() && !currentWallLayer.IsVirtualLayer()
                        || !_table[index, 0].RowLayer.IsVirtualLayer() && _table[index, 0].RowLayer.EqualsTo(currentWallLayer))
                    {
                        // Seeding with column 0 means a row that stops on its first cell still
                        // returns the first column's layer.
                        var connectedLayerToCurrent = _table[index, 0].ColumnLayer;
                        for (int col = 0; col < _table.GetLength(1); col++)
                        {
                            var cell = _table[index, col];

                            if (cell.RowConnection == LayerConnectionState.Pass)
                            {
                                connectedLayerToCurrent = cell.ColumnLayer;
                                continue;
                            }
                            else if (cell.RowConnection == LayerConnectionState.Connects)
                            {
                                return cell.ColumnLayer;
                            }
                            else if (cell.RowConnection == LayerConnectionState.AlreadyOccupied)
                            {
                                // The predicate holds when no cell in this column has
                                // ColumnConnection Connects. If the column is already connected
                                // elsewhere, the row stops at the layer before it. Otherwise it
                                // carries on past this cell.
                                if (!AllColumnCellsPassesPredicate(col,
                                    c => c.ColumnConnection != LayerConnectionState.Connects))
                                {
                                    return connectedLayerToCurrent;
                                }
                                connectedLayerToCurrent = cell.ColumnLayer;
                            }
                            else
                            {
                                return connectedLayerToCurrent;
                            }
                        }
                        // The row passed every column without stopping, so the last column's layer
                        // is returned.
                        return connectedLayerToCurrent;
                    }
                }
            }
            catch
            {

            }

            // Fallback for a layer with no matching row, and for any exception swallowed above.
            return currentWallLayer;
        }

        /// <summary>
        /// Mirror lookup for a layer found among the columns. It resolves with rows first, marks
        /// every row's stop cell, then walks the matching column from row 0 using ColumnConnection
        /// states and returns the row layer where the walk stops. It returns the input layer when
        /// no column matches or anything throws.
        /// </summary>
        public CompoundStructureLayerInfo GetConnectedLayerCurrentWallIsInColumnLisInRow(CompoundStructureLayerInfo currentWallLayer)
        {
            try
            {
                ResolveCurrentWallIsInColumnLisInRow();
                Print();

                // Without this step the column walk below would find no Connects for rows whose
                // stop cell was only passed during resolution.
                FillInTableByRow();

                for (int col = 0; col < _table.GetLength(1); col++)
                {
                    // A column matches on equal LayerId when neither layer is virtual, or when a
                    // virtual column layer reports EqualsTo the given layer.
                    if (_table[0, col].ColumnLayer.Layer.LayerId == currentWallLayer.Layer.LayerId && !_table[0, col].ColumnLayer.IsVirtualLayer() && !currentWallLayer.IsVirtualLayer()
                        || _table[0, col].ColumnLayer.IsVirtualLayer() && _table[0, col].ColumnLayer.EqualsTo(currentWallLayer))
                    {
                        var connectedLayerToCurrent = _table[0, col].RowLayer;
                        for (int index = 0; index < _table.GetLength(0); index++)
                        {
                            var cell = _table[index, col];

                            if (cell.ColumnConnection == LayerConnectionState.Pass)
                            {
                                connectedLayerToCurrent = cell.RowLayer;
                                continue;
                            }
                            else if (cell.ColumnConnection == LayerConnectionState.Connects)
                            {
                                return cell.RowLayer;
                            }
                            else if (cell.ColumnConnection == LayerConnectionState.AlreadyOccupied)
                            {
                                // An occupied cell in the first column returns the last remembered
                                // row layer. In any later column it returns this cell's own row
                                // layer.
                                if (col==0)
                                {
                                    return connectedLayerToCurrent;
                                }
                                
                                return cell.RowLayer;
                            }
                            else
                            {
                                // Unlike the row walk, a None cell does not stop this walk. It
                                // only moves the remembered layer on.
                                connectedLayerToCurrent = cell.RowLayer;
                                continue;
                            }
                        }
                        return connectedLayerToCurrent;
                    }
                }

                
            }
            catch
            {

            }

            return currentWallLayer;
        }

        /// <summary>
        /// Walks every row and marks the cell each row stops at. It uses the same stop rules as
        /// GetConnectedLayer.
        /// </summary>
        private void FillInTableByRow()
        {
            for (int rowNumb = 0; rowNumb < _table.GetLength(0); rowNumb++)
            {
                // Starting from column 0 means a row that stops on its first cell marks column 0.
                var prevCol = _table[rowNumb,0];
                for (int col = 0; col < _table.GetLength(1); col++)
                {
                    var cell = _table[rowNumb, col];

                    if (cell.RowConnection == LayerConnectionState.Pass)
                    {
                        prevCol = cell;
                        continue;
                    }
                    else if (cell.RowConnection == LayerConnectionState.Connects)
                    {
                        prevCol = cell;
                        break;
                    }
                    else if (cell.RowConnection == LayerConnectionState.AlreadyOccupied)
                    {
                        if (!AllColumnCellsPassesPredicate(col,
                            c => c.ColumnConnection != LayerConnectionState.Connects))
                        {
                            // Stops without moving prevCol, so the mark lands on the cell before
                            // the column that is already connected.
                            break;
                        }

                        prevCol = cell;
                    }
                    else
                    {
                        // A None cell ends the row, and the last passed cell gets the mark. For
                        // example, the states Pass, Pass, None mark column 1.
                        break;
                    }
                }
                {
                    // This block runs once after each row's walk. It sets only ColumnConnection
                    // and leaves the row side of the marked cell as it was.
                    prevCol.ColumnConnection = LayerConnectionState.Connects;
                    continue;
                }
            }
        }

        

        /// <summary>
        /// Function order sets priority: structural layers claim their partners before substrate,
        /// insulation and finishes get a chance. The flag picks which side claims first within each
        /// function. Rows go first when the current wall is the L of an L join, and columns go
        /// first otherwise.
        /// </summary>
        public void Resolve()
        {
            if (_currentWallIsLInLJoin)
            {
                ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Structure);
                ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Structure);
                ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Substrate);
                ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Substrate);
                ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Insulation);
                ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Insulation);
                ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Finish1);
                ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Finish1);
                ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Finish2);
                ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Finish2);
            }
            else
            {
                ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Structure);
                ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Structure);
                ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Substrate);
                ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Substrate);
                ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Insulation);
                ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Insulation);
                ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Finish1);
                ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Finish1);
                ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Finish2);
                ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Finish2);
            }
            


            // Rows and columns that found no stop during the sweeps are joined where they cross.
            PassPassColumnRowIntersectionsGetConnected();
        }

        /// <summary>
        /// Same sweep as the L branch of Resolve, always rows before columns, ending with the same
        /// crossing pass.
        /// </summary>
        public void ResolveCurrentWallIsInColumnLisInRow()
        {
            ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Structure);
            ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Structure);
            ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Substrate);
            ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Substrate);
            ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Insulation);
            ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Insulation);
            ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Finish1);
            ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Finish1);
            ResolveRows(l => l.Layer.Function == MaterialFunctionAssignment.Finish2);
            ResolveColumns(l => l.Layer.Function == MaterialFunctionAssignment.Finish2);
            PassPassColumnRowIntersectionsGetConnected();
        }

        /// <summary>
        /// Gathers every cell whose whole row has only Pass or None row states and whose whole
        /// column has only Pass or None column states. It then marks each such cell Connects on
        /// both sides. The cells are collected first and changed afterwards, so marking one
        /// crossing cannot hide another found in the same scan. For example, two such rows and two
        /// such columns give four connected cells.
        /// </summary>
        private void PassPassColumnRowIntersectionsGetConnected()
        {
            var rowColIntersections = new System.Collections.Generic.List<JoinTableCell>();
            for (int rowNumb = 0; rowNumb < _table.GetLength(0); rowNumb++)
            {
                bool emptyRow = true;
                for (int colNumb = 0; colNumb < _table.GetLength(1); colNumb++)
                {
                    emptyRow = emptyRow && (_table[rowNumb, colNumb].RowConnection == LayerConnectionState.Pass
                                            || _table[rowNumb, colNumb].RowConnection ==
                                            LayerConnectionState.None);
                }
                if (emptyRow)
                {
                    for (int colNumb = 0; colNumb < _table.GetLength(1); colNumb++)
                    {
                        bool emptyCol = true;
                        for (int rowNumb2 = 0; rowNumb2 < _table.GetLength(0); rowNumb2++)
                        {
                            emptyCol = emptyCol &&
                                       (_table[rowNumb2, colNumb].ColumnConnection == LayerConnectionState.Pass
                                        || _table[rowNumb2, colNumb].ColumnConnection == LayerConnectionState.None);
                        }
                        if (emptyCol)
                        {
                            rowColIntersections.Add(_table[rowNumb, colNumb]);
                        }
                    }

                }
            }
            rowColIntersections.ForEach(cell =>
            {
                cell.RowConnection = LayerConnectionState.Connects;
                cell.ColumnConnection = LayerConnectionState.Connects;
            });

            
        }

        /// <summary>
        /// Connects matching core-boundary rows first, then rows above the core working outward
        /// toward row 0, then rows below the core working outward to the end. Inner layers
        /// therefore claim cells before outer ones. With no core rows both indexes stay -1: the
        /// upward loop does not run and the downward loop covers every row from 0.
        /// </summary>
        void ResolveRows(System.Predicate<CompoundStructureLayerInfo> layerFilter)
        {
            int indexCurWallCoreBounadaryLayerFirst = -1;
            int indexCurWallCoreBounadaryLayerLast = -1;
            for (int i = 0; i < _table.GetLength(0); i++)
            {
                if (_table[i, 0].RowLayer.IsInCoreBoundary && indexCurWallCoreBounadaryLayerFirst == -1)
                {
                    indexCurWallCoreBounadaryLayerFirst = i;
                }

                if (_table[i, 0].RowLayer.IsInCoreBoundary)
                {
                    indexCurWallCoreBounadaryLayerLast = i;
                }
            }

            for (int i = 0; i < _table.GetLength(0); i++)
            {
                if (_table[i, 0].RowLayer.IsInCoreBoundary && layerFilter(_table[i, 0].RowLayer))
                {
                    ConnectRow(i);
                }
            }

            // Runs from the first core row toward row 0, so the layers nearest the core are
            // connected before those further out.
            for (int rowLayer = indexCurWallCoreBounadaryLayerFirst; rowLayer >= 0; rowLayer--)
            {
                if (layerFilter(_table[rowLayer, 0].RowLayer))
                {
                    ConnectRow(rowLayer);
                }
            }

            // Runs from just after the last core row to the end, nearest the core first.
            for (int rowLayer = indexCurWallCoreBounadaryLayerLast + 1; rowLayer < _table.GetLength(0); rowLayer++)
            {
                if (layerFilter(_table[rowLayer, 0].RowLayer))
                {
                    ConnectRow(rowLayer);
                }
            }
        }

        /// <summary>
        /// Column version of ResolveRows. It covers core columns first, then columns before the
        /// core moving toward column 0, then columns after it. With no core columns the whole table
        /// is covered by the last loop.
        /// </summary>
        void ResolveColumns(System.Predicate<CompoundStructureLayerInfo> layerFilter)
        {
            int indexCurWallCoreBounadaryLayerFirst = -1;
            int indexCurWallCoreBounadaryLayerLast = -1;
            for (int i = 0; i < _table.GetLength(1); i++)
            {
                if (_table[0, i].ColumnLayer.IsInCoreBoundary && indexCurWallCoreBounadaryLayerFirst == -1)
                {
                    indexCurWallCoreBounadaryLayerFirst = i;
                }

                if (_table[0, i].ColumnLayer.IsInCoreBoundary)
                {
                    indexCurWallCoreBounadaryLayerLast = i;
                }
            }

            for (int i = 0; i < _table.GetLength(1); i++)
            {
                if (_table[0, i].ColumnLayer.IsInCoreBoundary && layerFilter(_table[0, i].ColumnLayer))
                {
                    ConnectColumn(i);
                }
            }

            for (int colLayer = indexCurWallCoreBounadaryLayerFirst; colLayer >= 0; colLayer--)
            {
                if (layerFilter(_table[0, colLayer].ColumnLayer))
                {
                    ConnectColumn(colLayer);
                }
            }

            for (int colLayer = indexCurWallCoreBounadaryLayerLast + 1; colLayer < _table.GetLength(1); colLayer++)
            {
                if (layerFilter(_table[0, colLayer].ColumnLayer))
                {
                    ConnectColumn(colLayer);
                }
            }
        }

        /// <summary>
        /// Walks one row from column 0 until it stops. Passed cells are skipped, and an existing
        /// Connects means this row is already resolved. Otherwise the row either passes the cell
        /// and goes on, or tries to connect to an equal-function column. On connecting it either
        /// keeps going into the next same-function column or marks Connects and occupies the cells
        /// the two lines have crossed. Any other outcome ends the walk. firstConnectedCellTaken
        /// records that the previous cell was an equal-function cell the row went through.
        /// </summary>
        void ConnectRow(int row)
        {

            var rowLayer = _table[row, 0].RowLayer;

            bool firstConnectedCellTaken = false;
            for (int col = 0; col < _table.GetLength(1); col++)
            {
                var cell = _table[row, col];
                var colLayer = cell.ColumnLayer;
                if (cell.RowConnection == LayerConnectionState.Pass)
                {

                }
                else if (cell.RowConnection == LayerConnectionState.Connects)
                {
                    break;
                }
                else
                {
                    bool attempToConnect = true;
                    if (cell.RowConnection == LayerConnectionState.AlreadyOccupied)
                    {
                        // An occupied cell with a different function blocks the row.
                        if (!IsEqualPriority(rowLayer, colLayer))
                        {
                            break;
                        }
                        // An occupied cell of the same function is only entered right after the
                        // row went through a same-function cell. In that case attempToConnect is
                        // false and the passing test below is skipped.
                        attempToConnect = !firstConnectedCellTaken;
                        if (attempToConnect)
                        {
                            break;
                        }
                    }

                    // A row that passes a cell leaves it marked Pass and moves to the next column.
                    if (CanRowPassColumn(rowLayer, colLayer, row, col) && attempToConnect)
                    {
                        cell.RowConnection = LayerConnectionState.Pass;
                        firstConnectedCellTaken = false;
                        continue;
                    }

                    else if (ColumnCanConnectToThisCell(col, row) || !attempToConnect)
                    {


                        // Only equal functions connect. An unequal cell ends the walk with nothing
                        // marked.
                        if (IsEqualPriority(rowLayer, colLayer))
                        {
                            // The row goes through this column into the next one of the same
                            // function. Unless the row lies before the core, the column's cells
                            // above are occupied.
                            if (IsConnectedRowAllowedToGoFurther(row, col, colLayer))
                            {
                                firstConnectedCellTaken = true;
                                cell.RowConnection = LayerConnectionState.Pass;
                                if (!IsInternalCornerRow(row))
                                {
                                    PassColumnToRow(col, row);
                                }
                                continue;
                            }

                            // Both sides are marked connected. The column's cells above and the
                            // row's cells to the left are then occupied, so later walks cannot
                            // claim them.
                            cell.RowConnection = LayerConnectionState.Connects;
                            cell.ColumnConnection = LayerConnectionState.Connects;
                            PassColumnToRow(col, row);
                            PassRowToColumn(col, row);
                            firstConnectedCellTaken = false;
                        }
                        else
                        {
                            firstConnectedCellTaken = false;
                        }
                    }
                    else
                    {
                        firstConnectedCellTaken = false;
                    }

                    // Any cell that was not passed ends the row.
                    break;
                }
            }
            // A row that passed every column may still be connected on its last cell.
            IfAllRowIsPassLastCellIsConnected(row);

        }

        /// <summary>
        /// True when the next column has the connecting column's function without stepping out of
        /// the core, and a second condition also holds. For a row before the core, that condition
        /// comes from SameFunctionManyLayersConnectionHelper.ConnectOnInnerCorner. For any other
        /// row, it needs the next row in index order to have a different function, or no next row.
        /// For example, a Structure row against columns Structure, Structure, Insulation goes
        /// through column 0 and stops at column 1.
        /// </summary>
        private bool IsConnectedRowAllowedToGoFurther(int row, int column, CompoundStructureLayerInfo columnLayer)
        {
            bool s = false;
            if (IsInternalCornerRow(row))
            {
                s = SameFunctionManyLayersConnectionHelper.ConnectOnInnerCorner(_table, row, column);
            }
            else
            {
                var prevCell = GetPreviousRowCell(row, column);
                if (prevCell != null)
                {
                    s = prevCell.RowLayer.Layer.Function != _table[row, column].RowLayer.Layer.Function;
                }
                else
                {
                    s = true;
                }
            }

            return IsNextColumnOfPriority(row, column, columnLayer.Layer.Function) & s;
        }

        /// <summary>
        /// Returns the cell one row further in index order, or null on the last row.
        /// </summary>
        private JoinTableCell GetPreviousRowCell(int row, int column)
        {
            if (row < _table.GetLength(0) - 1)
            {
                return _table[row + 1, column];
            }

            return null;
        }

        /// <summary>
        /// Returns the cell one row back in index order, or null on row 0.
        /// </summary>
        private JoinTableCell GetNextRowCell(int row, int column)
        {
            if (row >= 1)
            {
                return _table[row - 1, column];
            }

            return null;
        }

        /// <summary>
        /// Returns the cell one column further in index order, or null on the last column.
        /// </summary>
        private JoinTableCell GetPreviousColumnCell(int row, int column)
        {
            if (column < _table.GetLength(1) - 1)
            {
                return _table[row, column + 1];
            }

            return null;
        }

        /// <summary>
        /// True when no row from 0 up to and including rowNumber is a core-boundary layer, meaning
        /// the row lies before the core. For example, with the core starting at row 2, rows 0 and 1
        /// give true. With no core rows every row gives true.
        /// </summary>
        private bool IsInternalCornerRow(int rowNumber)
        {
            for (int i = 0; i <= rowNumber; i++)
            {
                var cell = _table[i, 0];
                if (cell.RowLayer.IsInCoreBoundary)
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsConnectedColumnAllowedToGoFurther(int row, int column, CompoundStructureLayerInfo columnLayer)
        {
            bool noColumnPassRowCOnditionIsMet = false;
            if (IsInternalCornerRow(row))
            {
                var prevCell = GetPreviousColumnCell(row, column);
                if (prevCell != null)
                {
                    noColumnPassRowCOnditionIsMet = prevCell.RowLayer.Layer.Function != _table[row, column].RowLayer.Layer.Function;
                }
                else
                {
                    noColumnPassRowCOnditionIsMet = true;
                }
            }
            else
            {
                var prevCell = GetPreviousColumnCell(row, column);
                if (prevCell != null)
                {
                    noColumnPassRowCOnditionIsMet = prevCell.RowLayer.Layer.Function != _table[row, column].RowLayer.Layer.Function;
                }
                else
                {
                    noColumnPassRowCOnditionIsMet = true;
                }
            }

            // The result is whether the next row in index order has the connecting column's
            // function without stepping out of the core.
            return IsNextRowOfPriority(row, column, columnLayer.Layer.Function);
        }

        /// <summary>
        /// Returns false on the last column. Stepping from a core column to a non-core column is
        /// refused even when the functions match.
        /// </summary>
        private bool IsNextColumnOfPriority(int row, int column, MaterialFunctionAssignment layerFunction)
        {
            if (column < _table.GetLength(1) - 1)
            {
                var nextCell = _table[row, column + 1];
                var currCell = _table[row, column];
                var s = currCell.ColumnLayer.IsInCoreBoundary && !nextCell.ColumnLayer.IsInCoreBoundary;
                return nextCell.ColumnLayer.Layer.Function == layerFunction && !s;
            }

            return false;
        }

        /// <summary>
        /// Row version of IsNextColumnOfPriority. It returns false on the last row and refuses a
        /// step from a core row to a non-core row.
        /// </summary>
        private bool IsNextRowOfPriority(int row, int column, MaterialFunctionAssignment layerFunction)
        {
            if (row < _table.GetLength(0) - 1)
            {
                var nextCell = _table[row + 1, column];
                var currCell = _table[row, column];
                var s = currCell.RowLayer.IsInCoreBoundary && !nextCell.RowLayer.IsInCoreBoundary;
                return nextCell.RowLayer.Layer.Function == layerFunction && !s;
            }

            return false;
        }

        /// <summary>
        /// Walks one column from row 0 until it stops. Passed cells are skipped, and Connects or
        /// AlreadyOccupied end the walk. Otherwise the column either passes the row and goes on, or
        /// connects to an equal-function row. On connecting it either goes through into the next
        /// same-function row, occupying the row's cells to its left, or marks Connects on both
        /// sides and occupies the crossed cells. An unequal row ends the walk without marking.
        /// </summary>
        void ConnectColumn(int column)
        {
            var columnLayer = _table[0, column].ColumnLayer;
            
            for (int rowNumb = 0; rowNumb < _table.GetLength(0); rowNumb++)
            {
                var cell = _table[rowNumb, column];

                if (cell.ColumnConnection == LayerConnectionState.Pass)
                {

                }
                else if (cell.ColumnConnection == LayerConnectionState.Connects || cell.ColumnConnection == LayerConnectionState.AlreadyOccupied)
                {
                    break;
                }
                else
                {
                    if (CanColumnPassRow(columnLayer, cell.RowLayer, rowNumb, column))
                    {
                        cell.ColumnConnection = LayerConnectionState.Pass;
                        continue;
                    }

                    else if (RowCanConnectToThisCell(rowNumb, column))
                    {


                        if (IsEqualPriority(cell.RowLayer, columnLayer))
                        {
                            if (IsConnectedColumnAllowedToGoFurther(rowNumb, column, columnLayer))
                            {
                                cell.ColumnConnection = LayerConnectionState.Pass;
                                PassRowToColumn(column, rowNumb);
                                continue;
                            }

                            cell.RowConnection = LayerConnectionState.Connects;
                            cell.ColumnConnection = LayerConnectionState.Connects;
                            PassRowToColumn(column, rowNumb);
                            PassColumnToRow(column, rowNumb);
                        }
                    }
                    // Any cell that was not passed ends the column.
                    break;
                }
            }

            // A column that passed every row may still be connected on its last row.
            IfAllColumnIsPassLastCellIsConnected(column);
        }

        /// <summary>
        /// A column whose every ColumnConnection is Pass is connected at its last row, but only
        /// when every cell of that last row satisfies IsNotConnectedOrOccupied. A single-row table
        /// never takes this step.
        /// </summary>
        private void IfAllColumnIsPassLastCellIsConnected(int column)
        {
            if (AllColumnCellsArePass(column) && _table.GetLength(0) > 1)
            {
                var lastRowNumb = _table.GetLength(0) - 1;
                var lastRow = AllRowCellsPassesPredicate(lastRowNumb,
                    cell => cell.IsNotConnectedOrOccupied());
                if (lastRow)
                {
                    var cell = _table[lastRowNumb, column];
                    cell.RowConnection = LayerConnectionState.Connects;
                    cell.ColumnConnection = LayerConnectionState.Connects;
                }

            }
        }

        /// <summary>
        /// Row version of IfAllColumnIsPassLastCellIsConnected. A row made only of Pass cells is
        /// connected at its last column, when every cell of that column satisfies
        /// IsNotConnectedOrOccupied and the table has more than one column.
        /// </summary>
        private void IfAllRowIsPassLastCellIsConnected(int row)
        {
            var isRowAllPassed = AllRowCellsPassesPredicate(row,
                cell => cell.RowConnection == LayerConnectionState.Pass);
            if (isRowAllPassed && _table.GetLength(1) > 1)
            {
                var lastColNumb = _table.GetLength(1) - 1;
                var lastCol = AllColumnCellsPassesPredicate(lastColNumb,
                    cell => cell.IsNotConnectedOrOccupied());
                if (lastCol)
                {
                    var cell = _table[row, lastColNumb];
                    cell.RowConnection = LayerConnectionState.Connects;
                    cell.ColumnConnection = LayerConnectionState.Connects;
                }

            }
        }

        /// <summary>
        /// Returns false at the first cell that fails the predicate. It returns true when every
        /// cell holds, or when the row has no cells.
        /// </summary>
        private bool AllRowCellsPassesPredicate(int row, System.Predicate<JoinTableCell> predicate)
        {
            for (int colNumber = 0; colNumber < _table.GetLength(1); colNumber++)
            {
                if (!predicate(_table[row, colNumber]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Column version of AllRowCellsPassesPredicate, with the same early false and the same
        /// true for an empty column.
        /// </summary>
        private bool AllColumnCellsPassesPredicate(int column, System.Predicate<JoinTableCell> predicate)
        {
            for (int rowNumber = 0; rowNumber < _table.GetLength(0); rowNumber++)
            {
                if (!predicate(_table[rowNumber, column]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True only when every cell in the column has ColumnConnection Pass. All rows are checked
        /// with no early exit.
        /// </summary>
        private bool AllColumnCellsArePass(int column)
        {
            bool AllColumnCellsArePass = true;
            for (int rowNumber = 0; rowNumber < _table.GetLength(0); rowNumber++)
            {
                var cell = _table[rowNumber, column];
                AllColumnCellsArePass &= cell.ColumnConnection == LayerConnectionState.Pass;
            }

            return AllColumnCellsArePass;
        }

        /// <summary>
        /// The loop index walks rows 0 up to row - 1 in the given column, so each cell the column
        /// crosses before reaching the connection becomes column Pass and row AlreadyOccupied. This
        /// overwrites an earlier row Pass. Connected cells and already occupied cells are left
        /// alone. For example, a connection at [3,2] marks [0,2], [1,2] and [2,2].
        /// </summary>
        private void PassColumnToRow(int column, int row)
        {
            for (int colNumb = 0; colNumb < row; colNumb++)
            {
                var cell = _table[colNumb, column];
                if (cell.RowConnection != LayerConnectionState.Connects
                    && cell.ColumnConnection != LayerConnectionState.Connects
                    && cell.RowConnection != LayerConnectionState.AlreadyOccupied
                    && cell.RowConnection != LayerConnectionState.AlreadyOccupied)
                {
                    cell.ColumnConnection = LayerConnectionState.Pass;
                    cell.RowConnection = LayerConnectionState.AlreadyOccupied;
                }
            }
        }

        /// <summary>
        /// Marks the cells of the given row before the given column as row Pass and column
        /// AlreadyOccupied. This keeps the crossed columns from later claiming them, and skips
        /// cells that are connected on either side or already row-occupied.
        /// </summary>
        private void PassRowToColumn(int column, int row)
        {
            for (int colNumb = 0; colNumb < column; colNumb++)
            {
                var cell = _table[row, colNumb];
                if (cell.RowConnection != LayerConnectionState.Connects
                    && cell.ColumnConnection != LayerConnectionState.Connects
                    && cell.RowConnection != LayerConnectionState.AlreadyOccupied
                    && cell.RowConnection != LayerConnectionState.AlreadyOccupied)
                {
                    cell.RowConnection = LayerConnectionState.Pass;
                    cell.ColumnConnection = LayerConnectionState.AlreadyOccupied;
                }
            }
        }

        /// <summary>
        /// Scans the column from row 0 down to rowNumb. A Connects row state, or any column state
        /// already set, allows the connection only when it sits on the target row. Any other row
        /// state, or a row the column cannot pass with a different function, refuses it. Reaching
        /// the target with no objection allows it.
        /// </summary>
        private bool ColumnCanConnectToThisCell(int column, int rowNumb)
        {
            var colLayer = _table[0, column].ColumnLayer;
            for (int currentRow = 0; currentRow <= rowNumb; currentRow++)
            {
                var cell = _table[currentRow, column];
                var rowLayer = cell.RowLayer;

                if (cell.RowConnection == LayerConnectionState.Connects)
                {
                    return currentRow == rowNumb;
                }
                if (cell.RowConnection != LayerConnectionState.None)
                {
                    return false;
                }

                if (cell.ColumnConnection != LayerConnectionState.None)
                {
                    return currentRow == rowNumb;
                }

                if (!CanColumnPassRow(colLayer, rowLayer, currentRow, column))
                {
                    if (!IsEqualPriority(rowLayer, colLayer))
                    {
                        return false;
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// Scans the row from column 0 up to colNumb. Passed cells are skipped, and a Connects
        /// allows the connection only on the target column. A column-occupied cell, or a column the
        /// row cannot pass with a different function, refuses it.
        /// </summary>
        private bool RowCanConnectToThisCell(int row, int colNumb)
        {
            var rowLayer = _table[row, 0].RowLayer;
            for (int currentCol = 0; currentCol <= colNumb; currentCol++)
            {
                var cell = _table[row, currentCol];
                var colLayer = cell.ColumnLayer;
                if (cell.RowConnection == LayerConnectionState.Pass)
                {
                    continue;
                }
                else if (cell.RowConnection == LayerConnectionState.Connects)
                {
                    return currentCol == colNumb;
                }
                else if (cell.ColumnConnection == LayerConnectionState.AlreadyOccupied)
                {
                    return false;
                }

                if (!CanRowPassColumn(rowLayer, colLayer, row, currentCol))
                {
                    if (!IsEqualPriority(rowLayer, colLayer))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Priority here means layer function, so two layers of the same function have equal
        /// priority.
        /// </summary>
        private bool IsEqualPriority(CompoundStructureLayerInfo rowLayer, CompoundStructureLayerInfo columnLayer)
        {
            return rowLayer.Layer.Function == columnLayer.Layer.Function;
        }

        /// <summary>
        /// A row may pass a column layer it outranks. It may also pass when the cell one row up in
        /// this column already has a row state, or when any row above in this column has one.
        /// </summary>
        private bool CanRowPassColumn(CompoundStructureLayerInfo passingLayer, CompoundStructureLayerInfo layerToPass, int row, int column)
        {
            if (CanPassLayer(passingLayer, layerToPass))
            {
                return true;
            }
            else if (NeighbourColumnCellIsAlreadyPassOrConnected(row, column))
            {
                return true;
            }
            else if (ColumnIsAlreadyConnectedHigherUp(row, column))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when any cell above the given row in this column has a row state other than None.
        /// It is always false for row 0.
        /// </summary>
        private bool ColumnIsAlreadyConnectedHigherUp(int row, int column)
        {
            if (row != 0)
            {
                for (int rowNumber = row - 1; rowNumber >= 0; rowNumber--)
                {
                    if (_table[rowNumber, column].RowConnection != LayerConnectionState.None)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A column may pass a row layer it outranks, or a cell whose left neighbour already has a
        /// column state.
        /// </summary>
        private bool CanColumnPassRow(CompoundStructureLayerInfo passingLayer, CompoundStructureLayerInfo layerToPass, int row, int column)
        {
            if (CanPassLayer(passingLayer, layerToPass))
            {
                return true;
            }
            else if (NeighbourRowCellIsAlreadyPassOrConnected(row, column))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A core layer passes any non-core layer, and any layer passes one with a larger function
        /// value.
        /// </summary>
        private bool CanPassLayer(CompoundStructureLayerInfo passingLayer, CompoundStructureLayerInfo layerToPass)
        {
            if (CoreBoundaryLayerPassesNonBoundaryLayers(passingLayer, layerToPass))
            {
                return true;
            }
            else if (LayerPassesLowerPriorityLayer(passingLayer, layerToPass))
            {
                return true;
            }

            return false;
        }

        public static bool CoreBoundaryLayerPassesNonBoundaryLayers(CompoundStructureLayerInfo passingLayer, CompoundStructureLayerInfo layerToPass)
        {
            if (passingLayer.IsInCoreBoundary && !layerToPass.IsInCoreBoundary)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A larger MaterialFunctionAssignment value counts as lower priority, so for example
        /// Structure passes Insulation. Equal functions never pass each other.
        /// </summary>
        public static bool LayerPassesLowerPriorityLayer(CompoundStructureLayerInfo passingLayer, CompoundStructureLayerInfo layerToPass)
        {
            if (layerToPass.Layer.Function > passingLayer.Layer.Function)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the cell one row up in the same column. Any row state other than None counts,
        /// including AlreadyOccupied. It is always false for row 0.
        /// </summary>
        public bool NeighbourColumnCellIsAlreadyPassOrConnected(int row, int column)
        {
            if (row != 0)
            {
                return _table[row - 1, column].RowConnection != LayerConnectionState.None;
            }

            return false;
        }

        /// <summary>
        /// Reads the cell one column to the left in the same row. Any column state other than None
        /// counts. It is always false for column 0.
        /// </summary>
        public bool NeighbourRowCellIsAlreadyPassOrConnected(int row, int column)
        {
            if (column != 0)
            {
                return _table[row, column - 1].ColumnConnection != LayerConnectionState.None;
            }

            return false;
        }

        /// <summary>
        /// Writes the grid to the debug output one line per row, columns from last to first, each
        /// cell as column symbol then row symbol. Debug calls take effect only in builds that
        /// define DEBUG.
        /// </summary>
        private void Print()
        {
            

            for (int row = 0; row < _table.GetLength(0); row++)
            {
                for (int col = _table.GetLength(1) - 1; col >= 0; col--)
                {
                    string rowSymbol = dfd(row, col, true);
                    string colSymbol = dfd(row, col, false);
                    System.Diagnostics.Debug.Write(" | " + colSymbol + "/" + rowSymbol);
                }
                System.Diagnostics.Debug.WriteLine(" |");
            }
        }

        /// <summary>
        /// Maps a cell's row state, or its column state when rowCode is false, to P for Pass, C for
        /// Connects or - for None. Any other state, such as AlreadyOccupied, shows as x.
        /// </summary>
        private string dfd(int row, int col, bool rowCode)
        {
            var symbol = "x";
            var layerConnection = _table[row, col].RowConnection;
            if (!rowCode)
            {
                layerConnection = _table[row, col].ColumnConnection;
            }
            if (layerConnection == LayerConnectionState.Pass)
            {
                symbol = "P";
            }
            else if (layerConnection == LayerConnectionState.Connects)
            {
                symbol = "C";
            }
            else if (layerConnection == LayerConnectionState.None)
            {
                symbol = "-";
            }

            return symbol;
        }
    }
}
