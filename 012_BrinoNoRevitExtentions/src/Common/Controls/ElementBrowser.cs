/*
 * Hosts a BidBrowser under a panel of zero height, adds Copy, Calculate Value and Paste to the
 * grid's context menu and forwards the browser's and grid's events to protected virtual handlers
 * that do nothing here. Init must run first: it reads the list of selected columns from the named
 * application data file. InitNew then builds the DataTable from the elements and those columns,
 * adds any selected column still missing, lets a controller that implements
 * IBidBrowserDataProceeder prepare the data and hands everything to the BidBrowser. The selection
 * helpers turn visible or selected grid rows back into ElementInfoCS objects through the table's
 * element column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.Utilities.AppDomainUtils;
using Panel = System.Windows.Forms.Panel;

namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The base of element browsers: a BidBrowser over a table of elements (one row per element,
    /// one column per parameter), with the columns the user selected kept in an application data
    /// file. Tools derive from it and build their own table in InitNew.
    /// </summary>
    public class ElementBrowser : UserControl
    {
        public BidBrowser bidBrowser;
        public Panel pnDynamicSection;
        protected ToolStripMenuItem miCopy;
        protected ToolStripMenuItem miCalculateValue;
        protected ToolStripMenuItem miPaste;

        public UIApplication uiApp;

        /// <summary>
        /// Parameters with these names get no column.
        /// </summary>
        public HashSet<string> HiddenParameters = new HashSet<string>();

        public bool AddBidGoupingParameters = true;
        /// <summary>
        /// Stored by InitNew, with null replaced by an empty set.
        /// </summary>
        protected HashSet<ElementInfoCS> selectedElements = new HashSet<ElementInfoCS>();
        protected List<Category> _selectedCategories = new List<Category>();
        /// <summary>
        /// Filled through ref by the table builder in InitNew and passed on to the controller's
        /// data preparation.
        /// </summary>
        protected Dictionary<string, ParameterInfo> allParameters = new Dictionary<string, ParameterInfo>();
        protected Dictionary<string, ParameterInfo> commonParameters = new Dictionary<string, ParameterInfo>();
        protected HashSet<string> hiddenColumns = new HashSet<string>();
        protected List<ElementInfoCS> _allElements = new List<ElementInfoCS>();
        protected List<ParameterInfo> _selectedParametersInfoList;
        /// <summary>
        /// Also filled through ref by the table builder in InitNew.
        /// </summary>
        protected List<string> groupingParameters = new List<string>();
        protected List<string> selectedParameters = new List<string>();
        protected DataTable _dataTable;
        /// <summary>
        /// Supplies the grouping fields of the BidBrowser tree; replace it through Controler before
        /// InitNew, which passes it to the browser.
        /// </summary>
        protected BidBrowserControler controler = new ElementInfoControler();
        /// <summary>
        /// Set by Init; LoadSelectedParameters and the instance SaveSelectedParameters read it, so
        /// Init must come first.
        /// </summary>
        protected string parametersFileName;

        public BidBrowserControler Controler
        {
            get => controler;
            set => controler = value;
        }

        public ElementBrowser()
        {
            bidBrowser = new BidBrowser { Dock = DockStyle.Fill };
            // Zero height keeps the panel out of sight until a derived tool puts controls in it
            // and gives it a height.
            pnDynamicSection = new Panel { Name = "pnDynamicSection", Dock = DockStyle.Top, Height = 0 };
            miCopy = new ToolStripMenuItem("Copy") { Name = "miCopy" };
            miCalculateValue = new ToolStripMenuItem("Calculate Value") { Name = "miCalculateValue" };
            miPaste = new ToolStripMenuItem("Paste") { Name = "miPaste" };
            // These follow the browser's own items (Copy Value, a separator, Change Value, a
            // separator); no click handlers are attached here.
            bidBrowser.GridContextMenu.Items.AddRange(new ToolStripItem[] { miCopy, miCalculateValue, miPaste });
            Controls.Add(bidBrowser);
            // WinForms docks the last added control first, so the panel takes its strip at the top
            // and the browser fills what is left; in the other order the browser would fill the
            // whole area and the panel would lie over it.
            Controls.Add(pnDynamicSection);
            // The lambdas call the virtual methods, so overrides in derived tools receive these
            // events.
            bidBrowser.TreeAfterSelect += (s, e) => bidBrowser_TreeAfterSelect(s, e);
            bidBrowser.AfterConfigure += (s, e) => bidBrowser_AfterConfigure(s, e);
            bidBrowser.GenericButtonClick += (s, e) => GenericButton_Click(s, e);
            bidBrowser.GenericButton1Click += (s, e) => GenericButton1_Click(s, e);
            bidBrowser.dataGridView.CellFormatting += (s, e) => DataGridView_CellFormatting(s, e);
            bidBrowser.dataGridView.DataSourceChanged += (s, e) => DataGridView_DataSourceChanged(s, e);
        }

        /// <summary>
        /// Reads the selected columns from the given file; with none saved the defaults of
        /// DefaultColumnsInitialization are used. A file that cannot be read throws.
        /// </summary>
        public virtual void Init(string specifiedParametersFileName)
        {
            parametersFileName = specifiedParametersFileName;
            object saved = ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), parametersFileName);
            _selectedParametersInfoList = saved as List<ParameterInfo>;
            // A missing or empty saved list falls back to DefaultColumnsInitialization, and a null
            // from that to an empty list.
            if (_selectedParametersInfoList == null || _selectedParametersInfoList.Count == 0)
                _selectedParametersInfoList = DefaultColumnsInitialization(new List<ParameterInfo>()) ?? new List<ParameterInfo>();
            // Only the names are kept for the grid, in saved order.
            selectedParameters = _selectedParametersInfoList.Select(p => p.Name).ToList();
        }

        public virtual List<ParameterInfo> DefaultColumnsInitialization(List<ParameterInfo> list)
        {
            // The base adds nothing, so with no saved file no column is selected.
            return list;
        }

        public virtual bool InitNew(UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements)
        {
            this.uiApp = uiApp;
            // Stored before the empty-element check, so it is kept even when InitNew returns
            // false.
            this.selectedElements = selectedElements ?? new HashSet<ElementInfoCS>();
            _allElements = elements ?? new List<ElementInfoCS>();
            // The base InitFromEmptySelection returns false, so a null or empty element list ends
            // InitNew with false and nothing rebuilt; an override may fill the list through ref
            // and let it go on.
            if (_allElements.Count == 0 && !InitFromEmptySelection(allDocuments, ref _allElements))
                return false;
            var table = new ElementsToDataTable(false);
            // Uses _selectedParametersInfoList, which Init sets, so Init must run before this.
            _dataTable = table.BuildTableBySelectedParametersWithAllParametersExtraction(_allElements, _selectedParametersInfoList, hiddenColumns,
                HiddenParameters, ref allParameters, ref commonParameters, allDocuments, true, true, ref groupingParameters);
            // Runs before the controller and the binding so every selected name has a column that
            // the browser can display.
            AddSpecialColumns();
            (controler as Interfaces.IBidBrowserDataProceeder)?.PrepareBidBrowserData(_dataTable, ref allParameters);
            // keepFilter false clears the browser's row filters for the new table.
            bidBrowser.Init(uiApp, _dataTable, selectedParameters, controler, false);
            return true;
        }

        /// <summary>
        /// With no columns chosen, every column of the table but the element's shows.
        /// </summary>
        public void ShowAllColumnsIfNoneSelected()
        {
            // Does nothing while any column is selected or before a table exists.
            if (selectedParameters.Count > 0 || _dataTable == null)
                return;
            // The element column holds ElementInfoCS objects and is left out.
            List<string> columns = _dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(n => n != ElementsToDataTable.ElementColumnName).ToList();
            // selectedParameters stays empty, so the next InitNew shows no columns again until
            // this is called again; the row filters are kept.
            bidBrowser.Init(uiApp, _dataTable, columns, controler, true);
        }

        /// <summary>
        /// Gives the grid's layout a second column, beside the grid, for a tool's own buttons.
        /// </summary>
        public void AddSideColumn()
        {
            // The grid and button row stay in column 0, which takes the remaining width; column 1
            // is as wide as what a tool puts in it.
            TableLayoutPanel layout = bidBrowser.tableLayoutPanelGrid;
            layout.ColumnCount = 2;
            layout.ColumnStyles.Clear();
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        }

        protected virtual bool InitFromEmptySelection(List<Document> allDocuments, ref List<ElementInfoCS> elements)
        {
            return false;
        }

        public List<ParameterInfo> LoadSelectedParameters()
        {
            var list = ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), parametersFileName) as List<ParameterInfo>;
            // The file wins; without a saved list it falls back to the list loaded by Init, then
            // to an empty list.
            return list != null && list.Count > 0 ? list : _selectedParametersInfoList ?? new List<ParameterInfo>();
        }

        public void SaveSelectedParameters(List<ParameterInfo> list)
        {
            SaveSelectedParameters(list, parametersFileName);
        }

        public static void SaveSelectedParameters(List<ParameterInfo> list, string fileName)
        {
            // A null list or an empty file name writes nothing.
            if (list != null && !string.IsNullOrEmpty(fileName))
                ApplicationData.SerializeXml(list, fileName);
        }

        public BidBrowser GetBidBrowser() => bidBrowser;

        public List<ElementInfoCS> GetCurrentGridViewRows()
        {
            // Rows hidden by BidBrowser.FilterRows count as not shown and are left out.
            return ElementsOf(bidBrowser.dataGridView.Rows.Cast<DataGridViewRow>().Where(r => r.Visible));
        }

        private static List<ElementInfoCS> ElementsOf(IEnumerable<DataGridViewRow> rows)
        {
            // Rows not bound to a DataRowView, tables without the element column and cells not
            // holding an ElementInfoCS are skipped, so the result can be shorter than the rows
            // given.
            return rows
                .Select(r => (r.DataBoundItem as DataRowView)?.Row)
                .Where(r => r != null && r.Table.Columns.Contains(ElementsToDataTable.ElementColumnName))
                .Select(r => r[ElementsToDataTable.ElementColumnName] as ElementInfoCS)
                .Where(e => e != null)
                .ToList();
        }

        /// <summary>
        /// The visible rows that hold a selected cell, in grid order.
        /// </summary>
        public List<DataGridViewRow> GetSelectedRows()
        {
            // Combines rows of selected cells with rows selected whole, so either selection mode
            // works; a row with several selected cells appears once.
            return bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>()
                .Select(c => c.OwningRow)
                .Concat(bidBrowser.dataGridView.SelectedRows.Cast<DataGridViewRow>())
                .Where(r => r.Visible)
                .Distinct()
                .OrderBy(r => r.Index)
                .ToList();
        }

        /// <summary>
        /// The columns that hold a selected cell, in display order.
        /// </summary>
        public List<DataGridViewColumn> GetSelectedColumns()
        {
            // A column with several selected cells appears once.
            return bidBrowser.dataGridView.SelectedCells.Cast<DataGridViewCell>()
                .Select(c => c.OwningColumn)
                .Distinct()
                .OrderBy(c => c.DisplayIndex)
                .ToList();
        }

        /// <summary>
        /// The elements of the selected rows.
        /// </summary>
        public List<ElementInfoCS> GetSelectedElementInfoCSList()
        {
            return ElementsOf(GetSelectedRows());
        }

        /// <summary>
        /// Duplicates collapse by ElementInfoCS equality.
        /// </summary>
        public HashSet<ElementInfoCS> GetSelectedElementInfoCSs() => new HashSet<ElementInfoCS>(GetSelectedElementInfoCSList());

        /// <summary>
        /// Makes sure every selected parameter has a column, even one no element has.
        /// </summary>
        public void AddSpecialColumns()
        {
            if (_dataTable == null)
                return;
            // DataColumnCollection.Add with only a name makes a string column, empty for every
            // row.
            foreach (string name in selectedParameters)
                if (!_dataTable.Columns.Contains(name))
                    _dataTable.Columns.Add(name);
        }

        /// <summary>
        /// These handlers do nothing here; derived tools override them to react to tree selection,
        /// the grouping button, the two generic buttons, cell formatting and data source changes.
        /// </summary>
        protected virtual void bidBrowser_TreeAfterSelect(object sender, EventArgs args)
        {
        }

        protected virtual void bidBrowser_AfterConfigure(object sender, EventArgs e)
        {
        }

        public virtual void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        protected virtual void DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
        }

        protected virtual void GenericButton_Click(object sender, EventArgs e)
        {
        }

        protected virtual void GenericButton1_Click(object sender, EventArgs e)
        {
        }
    }
}
