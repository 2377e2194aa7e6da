using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace BrinoNo.Revit.Extentions.Utilities
{
    public static class DataSetUtilities
    {
        /// <summary>
        /// Makes a value safe inside a quoted DataView RowFilter literal: single quotes are doubled.
        /// </summary>
        public static string SqlEncode(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// A row filter term that matches the value of the column ("[Type] = 'A'", "[Type] IS NULL").
        /// </summary>
        public static string GetString4RowFilter(string column, object value)
        {
            if (value == null || value is DBNull)
                return "[" + column + "] IS NULL";
            if (value is int || value is double || value is long || value is decimal)
                return "[" + column + "] = " + Convert.ToString(value, CultureInfo.InvariantCulture);
            return "[" + column + "] = '" + SqlEncode(Convert.ToString(value, CultureInfo.InvariantCulture)) + "'";
        }

        /// <summary>
        /// The listed columns the table lacks.
        /// </summary>
        public static List<string> GetMissingColumns(DataTable table, List<string> columns)
        {
            if (columns == null) return new List<string>();
            return columns.Where(c => table == null || !table.Columns.Contains(c)).ToList();
        }

        /// <summary>
        /// An empty list source for combo boxes: the stored Value and the Display text.
        /// </summary>
        public static DataTable GetDataTable4DataSource()
        {
            var table = new DataTable();
            table.Columns.Add("Value", typeof(string));
            table.Columns.Add("Display", typeof(string));
            return table;
        }

        /// <summary>
        /// The valueColumn of the first row whose keyColumn holds the key; null when none does.
        /// </summary>
        public static object GetValueObject(this DataTable table, string keyColumn, string key, string valueColumn)
        {
            DataRow row = table?.Rows.Cast<DataRow>().FirstOrDefault(r => Convert.ToString(r[keyColumn], CultureInfo.InvariantCulture) == key);
            return row?[valueColumn];
        }
    }
}
