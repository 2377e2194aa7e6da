using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace BrinoNo.Utilities.DataGridViewUtils
{
    /// <summary>
    /// Sorts a grid bound to a DataView by the clicked column header, ascending first and
    /// descending on the next click of the same column.
    /// </summary>
    public class DataGridSort
    {
        private string _column;
        private bool _descending;

        public void SortHandlerForms(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (sender is DataGridView grid && e.ColumnIndex >= 0 && grid.DataSource is DataView view)
                view.Sort = Next(grid.Columns[e.ColumnIndex].DataPropertyName);
        }

        public void SortHandler(object sender, System.Windows.Controls.DataGridSortingEventArgs e)
        {
            if (sender is System.Windows.Controls.DataGrid grid && grid.ItemsSource is DataView view)
            {
                e.Handled = true;
                view.Sort = Next(e.Column.SortMemberPath);
                e.Column.SortDirection = _descending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            }
        }

        private string Next(string column)
        {
            _descending = column == _column && !_descending;
            _column = column;
            return "[" + column + "]" + (_descending ? " DESC" : " ASC");
        }
    }
}
