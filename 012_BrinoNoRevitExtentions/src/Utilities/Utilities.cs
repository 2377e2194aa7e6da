/*
 * Drives the element browser's grid from tree selection and sort requests. SetRowFilter turns the
 * chain from a tree node up to the root into a row filter. SortDataNumeric copies numeric columns
 * into double-typed helper columns so they sort as numbers. Both methods assign a property of
 * bidBrowser (RowFilter or Sort) and only then call its SetData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.Revit.Extentions.Common.Controls;

namespace BrinoNo.Revit.Extentions.Utilities
{
    public static class Utilities
    {
        /// <summary>
        /// Filters the browser's grid to the rows under the tree node: one key per grouping level
        /// from the root down. clearSelect drops the row selection afterwards.
        /// </summary>
        public static void SetRowFilter(ElementBrowser elementBrowser, TreeNode node, bool clearSelect)
        {
            var filter = new List<KeyValue>();
            // Walks from the node up to the root. Insert(0, ...) keeps the keys root-first: a
            // Level=1 node under a Category=Walls node gives [Category=Walls, Level=1].
            for (TreeNode n = node; n != null; n = n.Parent)
            {
                // Nodes without a BidBrowserTreeViewTag, or with an empty FieldName, add no key.
                // Null and DBNull values become a null value, and any other value becomes
                // invariant-culture text.
                if (n.Tag is BidBrowserTreeViewTag tag && !string.IsNullOrEmpty(tag.FieldName))
                    filter.Insert(0, new KeyValue(tag.FieldName, tag.Value == null || tag.Value is DBNull ? null : Convert.ToString(tag.Value, CultureInfo.InvariantCulture)));
            }
            elementBrowser.bidBrowser.RowFilter = filter;
            elementBrowser.bidBrowser.SetData();
            if (clearSelect)
                elementBrowser.bidBrowser.dataGridView.ClearSelection();
        }

        /// <summary>
        /// Sorts by the asked columns, numerically where every value of a column is a number.
        /// </summary>
        public static void SortDataNumeric(ElementBrowser elementBrowser, BidBrowserSortDataEventArgs e)
        {
            DataTable table = elementBrowser.bidBrowser._dataTable;
            // With no table or no asked columns, nothing is sorted and e.Handled is left as it
            // was.
            if (table == null || e.Columns.Count == 0)
                return;
            var keys = new List<string>();
            // Asked columns that are not in the table are skipped.
            foreach (string column in e.Columns.Where(table.Columns.Contains))
            {
                string sortColumn = "tmpSort_" + column;
                // A column counts as numeric when every value that is not DBNull parses as an
                // invariant-culture double. A table with no rows also counts as numeric, because
                // All is true on an empty sequence.
                bool numeric = table.Rows.Cast<DataRow>().All(r => r[column] is DBNull
                    || double.TryParse(Convert.ToString(r[column], CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out _));
                if (!numeric)
                {
                    keys.Add(column);
                    continue;
                }
                // An existing helper column is reused, so repeated sorts overwrite its values
                // instead of adding columns.
                if (!table.Columns.Contains(sortColumn))
                    table.Columns.Add(sortColumn, typeof(double));
                foreach (DataRow row in table.Rows)
                    row[sortColumn] = row[column] is DBNull ? (object)DBNull.Value
                        : double.Parse(Convert.ToString(row[column], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                // The keys keep the asked order: text column A and numeric column B give [A,
                // tmpSort_B].
                keys.Add(sortColumn);
            }
            elementBrowser.bidBrowser.Sort = keys;
            elementBrowser.bidBrowser.SetData();
            // Marks the sort request as handled.
            e.Handled = true;
        }
    }
}
