using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrinoNo.Utilities
{
    public class DgvUtils
    {
        /// <summary>
        /// The column searched when the user types in the grid.
        /// </summary>
        public string KeyFieldName;

        /// <summary>
        /// The visible columns in the order the user sees them.
        /// </summary>
        public static List<DataGridViewColumn> GetVisibleColumns(DataGridView dataGridView)
        {
            return dataGridView.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
        }

        public static void SetDataGridViewRowCellsSelected(DataGridViewRow row, bool selected)
        {
            foreach (DataGridViewCell cell in row.Cells)
                cell.Selected = selected;
        }

        /// <summary>
        /// Moves the current cell off the row (to the next visible one), e.g. before it is hidden;
        /// no current cell when there is none.
        /// </summary>
        public static void SetDataGridViewCurrentCell(DataGridView dataGridView, int rowIndex)
        {
            DataGridViewRow next = dataGridView.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Visible && r.Index > rowIndex)
                ?? dataGridView.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Visible && r.Index != rowIndex);
            DataGridViewCell cell = next?.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            dataGridView.CurrentCell = cell;
        }

        /// <summary>
        /// Typing a letter moves to the next row whose key column starts with it.
        /// </summary>
        public void DataGridView_SetCurrentCell(object sender, KeyPressEventArgs e)
        {
            if (!(sender is DataGridView grid) || string.IsNullOrEmpty(KeyFieldName) || !grid.Columns.Contains(KeyFieldName))
                return;
            int start = grid.CurrentCell?.RowIndex ?? -1;
            for (int i = 1; i <= grid.Rows.Count; i++)
            {
                DataGridViewRow row = grid.Rows[(start + i) % grid.Rows.Count];
                string text = row.Cells[KeyFieldName].Value?.ToString();
                if (row.Visible && !string.IsNullOrEmpty(text) && char.ToUpperInvariant(text[0]) == char.ToUpperInvariant(e.KeyChar))
                {
                    grid.CurrentCell = row.Cells[KeyFieldName];
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// The columns that hold a selected cell, in display order.
        /// </summary>
        public static List<DataGridViewColumn> GetSelectedColumns(DataGridView dataGridView)
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningColumn).Distinct().OrderBy(c => c.DisplayIndex).ToList();
        }

        /// <summary>
        /// Opens a drop-down cell's list at the first click.
        /// </summary>
        public static void DataGridViewComboBox_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (sender is DataGridView grid && e.RowIndex >= 0 && e.ColumnIndex >= 0
                && grid.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewComboBoxCell cell && !cell.ReadOnly)
            {
                grid.BeginEdit(true);
                if (grid.EditingControl is ComboBox comboBox) comboBox.DroppedDown = true;
            }
        }

        /// <summary>
        /// Commits a drop-down cell's choice at once, so the value changes without leaving the cell.
        /// </summary>
        public static void DataGridViewComboBox_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (sender is DataGridView grid && grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewComboBoxCell)
            {
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
    }
}
