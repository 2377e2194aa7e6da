using System;
using System.Data;
using System.Globalization;

namespace BrinoNo.Revit.Extentions.VB
{
    public static class MyDataSet
    {
        /// <summary>
        /// A row filter that matches the value in the column (IS NULL for DBNull).
        /// </summary>
        public static string GetString4RowFilter(string columnName, object value)
        {
            string column = "[" + columnName + "]";
            if (value is DBNull || value == null)
            {
                return column + " IS NULL";
            }
            if (value is string text)
            {
                return column + "='" + text.Replace("'", "''") + "'";
            }
            return column + "=" + Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Moves the row to the end of the other table (matching columns by name); row is then the
        /// moved row.
        /// </summary>
        public static void MoveDataRow(ref DataRow row, ref DataTable table)
        {
            DataRow moved = table.NewRow();
            foreach (DataColumn column in table.Columns)
            {
                if (row.Table.Columns.Contains(column.ColumnName))
                {
                    object value = row[column.ColumnName];
                    moved[column] = value is DBNull || column.DataType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, column.DataType, CultureInfo.InvariantCulture);
                }
            }
            table.Rows.Add(moved);
            row.Table.Rows.Remove(row);
            row = moved;
        }
    }
}
