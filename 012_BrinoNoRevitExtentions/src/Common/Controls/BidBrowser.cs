/*
 * Builds a grouping tree and a data grid side by side in a split container, with a row of four
 * buttons under the grid whose clicks only raise events. Init stores the table, controller and
 * visible columns, rebuilds the tree from the controller's grouping fields and binds the grid
 * through SetData. SetData rebinds from the stored table each time, so RowFilter, RowFilterGrid
 * and Sort are the state that decides what the grid shows; CollectUiData and SetUiData snapshot
 * and restore that state. Selecting a tree node hands the node to the hosting form when that form
 * is an IBidBrowserForm, then raises TreeAfterSelect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Ac.Mui;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.Revit.Extentions.Common.Interfaces;

namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// A grouping tree beside a grid of rows. The tree holds one level per chosen grouping field;
    /// picking a node filters the grid to the rows under it. Sorting and the row filter are kept
    /// so a caller can save and restore them.
    /// </summary>
    public class BidBrowser : UserControl
    {
        public delegate void SortDataEventHandler(object sender, BidBrowserSortDataEventArgs e);

        public SplitContainer splitContainer1;
        public TreeView treeView;
        public DataGridView dataGridView;
        public TableLayoutPanel tableLayoutPanelGrid;
        public TableLayoutPanel tableLayoutPanel4;
        public Button buttonDrawTable;
        public Button GenericButton1;
        public Button buttonConfigureGrouping;
        public Button btGeneric;
        public ContextMenuStrip GridContextMenu;

        public bool RefreshDataNeeded;

        public DataGridView GetDataGridView() => dataGridView;

        public bool DataSettingsStarted;
        /// <summary>
        /// Conditions for the selected tree node; SetData ANDs them with RowFilterGrid, and Init
        /// clears both unless keepFilter is set.
        /// </summary>
        public List<KeyValue> RowFilter = new List<KeyValue>();
        public List<KeyValue> RowFilterGrid = new List<KeyValue>();
        /// <summary>
        /// Column names to sort by, ascending; names that are not columns of the table are skipped
        /// when SetData builds the sort.
        /// </summary>
        public List<string> Sort = new List<string>();
        public DataTable _dataTable;

        private UIApplication _uiApp;
        private List<string> _selectedColumns = new List<string>();
        private BidBrowserControler _controler;

        public event EventHandler TreeAfterSelect;
        public event SortDataEventHandler SortDataEvent;
        public event EventHandler DataUpdate;
        public event EventHandler AfterConfigure;
        public event EventHandler GenericButtonClick;
        public event EventHandler GenericButton1Click;

        public BidBrowser()
        {
            splitContainer1 = new SplitContainer { Name = "splitContainer1", Dock = DockStyle.Fill };
            treeView = new TreeView { Name = "treeView", Dock = DockStyle.Fill, HideSelection = false };
            dataGridView = new DataGridView
            {
                Name = "dataGridView", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AutoGenerateColumns = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            };
            // A binding context of its own lets the grid create its columns when a data source is
            // set, even before the control sits on a form.
            dataGridView.BindingContext = new BindingContext();
            dataGridView.DataBindingComplete += (s, e) => ShowColumns();
            buttonDrawTable = new Button { Name = "buttonDrawTable", Text = "Draw Table", AutoSize = true };
            GenericButton1 = new Button { Name = "GenericButton1", Text = "Update", AutoSize = true };
            buttonConfigureGrouping = new Button { Name = "buttonConfigureGrouping", Text = "Configure Grouping", AutoSize = true };
            btGeneric = new Button { Name = "btGeneric", Text = "Add", AutoSize = true };
            tableLayoutPanel4 = new TableLayoutPanel { Name = "tableLayoutPanel4", Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 1, AutoSize = true };
            tableLayoutPanel4.Controls.Add(btGeneric, 0, 0);
            tableLayoutPanel4.Controls.Add(GenericButton1, 1, 0);
            tableLayoutPanel4.Controls.Add(buttonConfigureGrouping, 2, 0);
            tableLayoutPanel4.Controls.Add(buttonDrawTable, 3, 0);
            tableLayoutPanelGrid = new TableLayoutPanel { Name = "tableLayoutPanelGrid", Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
            tableLayoutPanelGrid.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelGrid.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayoutPanelGrid.Controls.Add(dataGridView, 0, 0);
            tableLayoutPanelGrid.Controls.Add(tableLayoutPanel4, 0, 1);
            splitContainer1.Panel1.Controls.Add(treeView);
            splitContainer1.Panel2.Controls.Add(tableLayoutPanelGrid);
            GridContextMenu = new ContextMenuStrip { Name = "GridContextMenu" };
            GridContextMenu.Items.Add(new ToolStripMenuItem("Copy Value") { Name = "menuItemCopyValue" });
            GridContextMenu.Items.Add(new ToolStripSeparator { Name = "toolStripSeparator1" });
            GridContextMenu.Items.Add(new ToolStripMenuItem("Change Value") { Name = "menuItemChangeValue" });
            GridContextMenu.Items.Add(new ToolStripSeparator { Name = "toolStripSeparator3" });
            dataGridView.ContextMenuStrip = GridContextMenu;
            Controls.Add(splitContainer1);
            Name = "bidBrowser";

            treeView.AfterSelect += (s, e) => OnTreeAfterSelect(e.Node);
            // A header click sorts by that one column only, replacing any earlier list in Sort.
            dataGridView.ColumnHeaderMouseClick += (s, e) => SortDataGridView(new List<string> { dataGridView.Columns[e.ColumnIndex].Name });
            buttonConfigureGrouping.Click += (s, e) => AfterConfigure?.Invoke(this, EventArgs.Empty);
            btGeneric.Click += (s, e) => GenericButtonClick?.Invoke(this, e);
            GenericButton1.Click += (s, e) => GenericButton1Click?.Invoke(this, e);
        }

        public BidBrowserControler Controler => _controler;

        /// <summary>
        /// Shows the table: the tree is built from the controller's grouping, the grid shows the
        /// selected columns in their order and hides the others.
        /// </summary>
        public void Init(UIApplication uiApp, DataTable dataTable, List<string> selectedColumns, BidBrowserControler controler, bool keepFilter)
        {
            _uiApp = uiApp;
            _dataTable = dataTable;
            _controler = controler;
            // A null list means no column is shown, since ShowColumns hides every column not named
            // here.
            _selectedColumns = selectedColumns ?? new List<string>();
            // Sort is kept either way; only the two filters are reset.
            if (!keepFilter)
            {
                RowFilter = new List<KeyValue>();
                RowFilterGrid = new List<KeyValue>();
            }
            DataSettingsStarted = true;
            BuildTree();
            SetData();
            // Raised only after both the tree and the grid are rebuilt.
            DataUpdate?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Binds the grid to the table through RowFilter (tree node) and RowFilterGrid (cells).
        /// </summary>
        public void SetData()
        {
            if (_dataTable == null)
                return;
            // An empty filter list gives an empty string, which shows every row; a tree condition
            // Category = Walls plus a cell condition Level = null gives "Convert([Category],
            // 'System.String') = 'Walls' AND [Level] IS NULL".
            var view = new DataView(_dataTable) { RowFilter = BuildRowFilter(RowFilter.Concat(RowFilterGrid)) };
            // With Sort ["Level", "Mark", "Gone"] and no Gone column the view sorts by "[Level],
            // [Mark]"; if no name matches, the sort string is empty and rows keep table order.
            if (Sort != null && Sort.Count > 0)
                view.Sort = string.Join(", ", Sort.Where(s => _dataTable.Columns.Contains(s)).Select(s => "[" + s + "]"));
            // Clearing the source and the columns first makes the grid regenerate its columns from
            // the new view instead of keeping those of the last binding.
            dataGridView.DataSource = null;
            dataGridView.Columns.Clear();
            dataGridView.DataSource = view;
            ShowColumns();
        }

        public void FilterByCells(List<KeyValue> cellsFilter)
        {
            // Replaces only the cell conditions; the tree condition in RowFilter stays. Null
            // clears them.
            RowFilterGrid = cellsFilter ?? new List<KeyValue>();
            SetData();
        }

        public void SortDataGridView(List<string> columns)
        {
            // Handlers see the columns before Sort changes; one that sets Handled stops the
            // rebind, yet Sort is still stored and takes effect at the next SetData.
            var args = new BidBrowserSortDataEventArgs(columns);
            SortDataEvent?.Invoke(this, args);
            Sort = columns ?? new List<string>();
            if (!args.Handled)
                SetData();
        }

        /// <summary>
        /// Keeps only the rows for which the predicate (given each DataRow) holds.
        /// </summary>
        public void FilterRows(Func<object, bool> predicate)
        {
            // Rows are only hidden in the current binding; the next SetData, sort or restore
            // rebinds and shows them again.
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                var dataRow = (row.DataBoundItem as DataRowView)?.Row;
                if (dataRow != null && !predicate(dataRow))
                {
                    // The grid refuses to hide the row holding the current cell, so the current
                    // cell is cleared first.
                    dataGridView.CurrentCell = null;
                    row.Visible = false;
                }
            }
        }

        /// <summary>
        /// Snapshot of the filters and sort; null until CollectUiData runs.
        /// </summary>
        private List<KeyValue> _savedRowFilter;
        private List<KeyValue> _savedRowFilterGrid;
        private List<string> _savedSort;

        public void CollectUiData()
        {
            // Copies of the lists, so later changes to the live filters leave the snapshot as it
            // was.
            _savedRowFilter = RowFilter?.ToList();
            _savedRowFilterGrid = RowFilterGrid?.ToList();
            _savedSort = Sort?.ToList();
        }

        public void SetUiData()
        {
            // Without an earlier CollectUiData there is nothing to restore and the grid is left
            // alone.
            if (_savedRowFilter == null)
                return;
            RowFilter = _savedRowFilter;
            RowFilterGrid = _savedRowFilterGrid;
            Sort = _savedSort;
            SetData();
        }

        private void ShowColumns()
        {
            // Names in _selectedColumns that the grid lacks are skipped without using up a
            // position, so the shown columns get display indexes 0, 1, 2 in list order.
            int index = 0;
            foreach (DataGridViewColumn column in dataGridView.Columns)
                column.Visible = false;
            foreach (string name in _selectedColumns)
            {
                DataGridViewColumn column = dataGridView.Columns[name];
                if (column == null)
                    continue;
                column.Visible = true;
                column.DisplayIndex = index++;
                // For "res_Area" the caption key is "globalCaptionArea", with the column name
                // passed as the second argument.
                column.HeaderText = Localization.GetString("globalCaption" + name.Replace("res_", string.Empty), name);
            }
        }

        private void BuildTree()
        {
            treeView.Nodes.Clear();
            // The root's tag has no field name and no value.
            var root = new TreeNode(Localization.GetString("globalCaptionAll", "All")) { Tag = new BidBrowserTreeViewTag() };
            treeView.Nodes.Add(root);
            // Without a table or a controller the tree holds only the root.
            if (_dataTable == null || _controler == null)
                return;
            string sort = string.Empty;
            // Grouping fields that are not columns of the table are dropped, so they add no tree
            // level.
            string[] fields = _controler.GetFilterSelectedFields(ref sort).Where(f => _dataTable.Columns.Contains(f)).ToArray();
            // Each row walks one path down the tree, reusing a child with the same text or adding
            // one; with fields Level, Category the rows (L1, Walls), (L1, Doors), (L2, Walls) give
            // All > L1 > Walls, Doors and All > L2 > Walls.
            foreach (DataRow row in _dataTable.Rows)
            {
                TreeNodeCollection nodes = root.Nodes;
                foreach (string field in fields)
                {
                    // Values are matched by text, so DBNull and an empty string fall under the
                    // same node, and the tag keeps the raw value of the first row that made the
                    // node.
                    string text = Convert.ToString(row[field]);
                    TreeNode node = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == text);
                    if (node == null)
                    {
                        node = new TreeNode(text) { Tag = new BidBrowserTreeViewTag(field, row[field]) };
                        nodes.Add(node);
                    }
                    nodes = node.Nodes;
                }
            }
        }

        private void OnTreeAfterSelect(TreeNode node)
        {
            // The filter changes only when the hosting form implements IBidBrowserForm;
            // TreeAfterSelect is raised either way.
            if (FindForm() is IBidBrowserForm form)
                form.SetRowFilter(node);
            TreeAfterSelect?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Entries that are null or have no key are skipped; a null value tests IS NULL, any other
        /// compares the column as text with single quotes doubled, so value 2'6 on Mark gives
        /// "Convert([Mark], 'System.String') = '2''6'".
        /// </summary>
        private static string BuildRowFilter(IEnumerable<KeyValue> filter) =>
            string.Join(" AND ", filter.Where(kv => kv != null && !string.IsNullOrEmpty(kv.Key))
                .Select(kv => kv.Value == null ? "[" + kv.Key + "] IS NULL" : "Convert([" + kv.Key + "], 'System.String') = '" + kv.Value.Replace("'", "''") + "'"));
    }
}
