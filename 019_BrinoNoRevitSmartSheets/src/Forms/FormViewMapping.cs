/*
 * Shows a Windows Forms dialog in which a grid maps Revit views onto sheet rows: each view column
 * stands for one template view, each row for a sheet to create, and each cell picks a view from a
 * combo box. The grid is bound to a DataTable whose first column holds the sheet label and whose
 * other columns hold ViewInfo objects, strings or the empty placeholder. InitForm fills the table
 * for the three-argument constructor and adds a hidden template row; InitFormNew or
 * InitFormWithGrouped fill it for the two-argument one, switched by the group-by-type check box.
 * comboBox_SelectedIndexChanged keeps each real view in a single cell, moves a displaced view to a
 * new row and drops rows left empty. On OK the rows are checked for assembly 3D views, and ViewMap
 * turns the table back into per-sheet view lists.
 */
namespace BrinoNo.Revit.SmartSheets.Forms
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using BrinoNo.Revit.SmartSheets;
    using BrinoNo.Revit.Extentions.Common.Controls;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using BrinoNo.Revit.SmartSheets.Classes;
    using Ac.Mui;
    using Color = System.Drawing.Color;
    using Panel = System.Windows.Forms.Panel;

    internal class FormViewMapping : Form
    {
        /// <summary>
        /// Template views in column order: view column i (1-based) corresponds to ElementAt(i - 1),
        /// which the grouped fill and the displaced-view row rely on.
        /// </summary>
        private IEnumerable<ViewInfo> _templatesViews;
        private SheetGeneratorInfo _config;
        /// <summary>
        /// Value of the cell at the start of the current edit, set by dgMap_CellBeginEdit and
        /// replaced by the chosen view after each applied combo selection; a selection equal to it
        /// is ignored.
        /// </summary>
        private ViewInfo _oldValue = null;
        /// <summary>
        /// Re-entrancy guard: writing into bound rows inside comboBox_SelectedIndexChanged can
        /// raise further selection events, which are ignored while this is true.
        /// </summary>
        private bool _isEditing = false;
        /// <summary>
        /// Looks up ViewInfo objects by DisplayName so cells holding strings can be resolved.
        /// ClearData replaces it each time the grid is rebuilt, and the builders add template views
        /// and config views to it.
        /// </summary>
        private Dictionary<string, ViewInfo> _views = new Dictionary<string, ViewInfo>();

        /// <summary>
        /// Placeholder meaning no view, with a localized name. It is the null value of every combo
        /// column and is written into cells that are cleared, and IsEmpty treats it as empty.
        /// </summary>
        private ViewInfo _emptyData = new ViewInfo()
        {
            Name = Ac.Mui.Localization.GetString("lbEmptyPlus")
        };

        /// <summary>
        /// Table behind dgMap: column 0 is the sheet label string, and columns 1..N are typed
        /// ViewInfo, one per template view, named ColumnName_View plus the 1-based index. ClearData
        /// swaps in a new table.
        /// </summary>
        private DataTable _data = new DataTable();
        public DataGridView dgMap;
        private Panel butoonPanel;
        private TableLayoutPanel tableLayoutPanel4;
        private Button buttonCancel;
        private Button buttonOK;
        /// <summary>
        /// Set only by the three-argument constructor; when true, ViewMap and CheckViews skip row
        /// 0, and ClearRows keeps just rows 0 and 1.
        /// </summary>
        private bool _oneRowMapping = false;

        /// <summary>
        /// Converts the table into one list per sheet row, each with one entry per view column so
        /// positions line up with the template order; empty cells give null entries.
        /// </summary>
        public List<List<ViewInfo>> ViewMap
        {
            get
            {
                int startRow = 0;

                // In one-row mode row 0 holds the template views themselves and is not a sheet.
                if (this._oneRowMapping) startRow = 1;

                List<List<ViewInfo>> list = new List<List<ViewInfo>>();
                for (int i = startRow; i < _data.Rows.Count; i++)
                {
                    List<ViewInfo> item = new List<ViewInfo>();
                    // Starts at 1 to skip the sheet label column.
                    for (int j = 1; j < _data.Columns.Count; j++)
                    {
                        ViewInfo view = null;
                        if (_data.Rows[i][j] is ViewInfo)
                        {
                            view = _data.Rows[i][j] as ViewInfo;
                        }
                        else if (_data.Rows[i][j] is string)
                        {
                            // A string cell is resolved by DisplayName first; failing that,
                            // DuplicatePrefix is stripped and the matching view is cloned and
                            // marked Duplicate, so the prefix followed by a known name yields a
                            // new Duplicate copy of that view.
                            if (_views.ContainsKey((string)_data.Rows[i][j]))
                            {
                                view = _views[(string)_data.Rows[i][j]];
                            }
                            else
                            {
                                string key = ((string)_data.Rows[i][j]).Replace(ViewInfo.DuplicatePrefix, string.Empty);
                                if (_views.ContainsKey(key))
                                {
                                    view = _views[key].Clone();
                                    view.Action = ViewInfo.ViewInfoAction.Duplicate;
                                }
                            }
                        }
                        // Null, type-less and placeholder values all become null entries; the view
                        // in the first view column is flagged as the sheet's main view. Example: a
                        // row holding A, the placeholder and B gives [A (main), null, B].
                        if (!IsEmpty(view))
                        {
                            if (j == 1) view.isMainView = true;
                            item.Add(view);
                        }
                        else
                            item.Add(null);
                    }
                    list.Add(item);
                }
                return list;
            }
        }

        private IContainer components = null;

        /// <summary>
        /// Runs the designer setup and, outside the designer, applies localized texts to the
        /// controls.
        /// </summary>
        public FormViewMapping()
        {
            InitializeComponent();
            if (!this.DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);
            }
        }

        /// <summary>
        /// Layout with a template row. DataBindingComplete is hooked before InitForm binds the
        /// grid, so dgMap_DataBindingComplete can restyle row 0, strip template views from the
        /// combo lists and trim rows.
        /// </summary>
        public FormViewMapping(IEnumerable<ViewInfo> templateViews, SheetGeneratorInfo config, bool oneRowMapping)
            : this()
        {
            this._templatesViews = templateViews;
            this._config = config;
            this._oneRowMapping = oneRowMapping;

            this.dgMap.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dgMap_DataBindingComplete);
            InitForm(templateViews, config);
        }

        /// <summary>
        /// Flat layout. The dirty-state handler commits each combo choice at once, so the selection
        /// logic works on bound values; grouping can later be toggled with the check box.
        /// </summary>
        public FormViewMapping(IEnumerable<ViewInfo> templateViews, SheetGeneratorInfo config)
            : this()
        {
            this._templatesViews = templateViews;
            this._config = config;
            this.dgMap.CurrentCellDirtyStateChanged += new EventHandler(dgMap_CurrentCellDirtyStateChanged);
            InitFormNew(templateViews, config);
        }

        private TableLayoutPanel tableLayoutPanel1;
        private ContextMenuStrip cmMain;
        private ToolStripMenuItem miDeleteMaping;
        private CheckBox checkBoxGroupViewsByType;
        
        /// <summary>
        /// Rebuilds the whole grid from scratch in the grouped or flat layout; because ClearData
        /// replaces the table, edits made so far are dropped.
        /// </summary>
        private void checkBoxGroupViewsByType_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxGroupViewsByType.Checked)
            {
                this.InitFormWithGrouped(_templatesViews, _config);
            }
            else
            {
                this.InitFormNew(_templatesViews, _config);
            }
        }

        /// <summary>
        /// The grid can hand back the same editing ComboBox for different cells, so the handler is
        /// removed before being added to keep exactly one subscription.
        /// </summary>
        private void dgMap_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox combo = e.Control as ComboBox;
            if (combo != null)
            {
                combo.SelectedIndexChanged -= new EventHandler(comboBox_SelectedIndexChanged);
                combo.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Empty means null, no Type, or the _emptyData placeholder.
        /// </summary>
        private bool IsEmpty(ViewInfo view)
        {
            bool empty = true;
            if (view != null && !string.IsNullOrEmpty(view.Type) && view != this._emptyData)
            {
                empty = false;
            }
            return empty;
        }

        /// <summary>
        /// Applies a combo choice to the current cell and keeps the map consistent. Example: a cell
        /// held view A and the user picks B; B is written, any other cell holding B is reset to the
        /// placeholder, rows left with no view are removed, and A moves to a new sheet row of its
        /// own.
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewInfo info;
            if (!_isEditing)
            {
                ComboBox cB = (ComboBox)sender;
                if (cB != null && cB.SelectedItem != null && cB.SelectedItem is ViewInfo)
                {
                    info = cB.SelectedItem as ViewInfo;
                    // Choosing the value already recorded in _oldValue does nothing, which also
                    // stops the same choice from being applied twice in one edit.
                    if (info != null && _oldValue != info)
                    {
                        this._isEditing = true;
                        try
                        {
                            // Add new
                            DataRow row = (dgMap.CurrentCell.OwningRow).GetBoundRow();
                            // add from view
                            row[dgMap.CurrentCell.OwningColumn.DataPropertyName] = info;

                            // Remove if exist
                            var rowsForRemove = new List<DataGridViewRow>();
                            // Every grid row, including the current one, is scanned; only the
                            // current cell is never cleared.
                            foreach (DataGridViewRow dataGridViewRow in dgMap.Rows)
                            {
                                bool forRemove = true;
                                for (int i = 1; i < dataGridViewRow.Cells.Count; i++)
                                {
                                    DataGridViewCell cell = dataGridViewRow.Cells[i];
                                    // A cell is cleared when it holds the same ViewInfo and the
                                    // chosen view is not a duplicate, or when it holds a string
                                    // equal to the chosen DisplayName that is a key in _views;
                                    // duplicate copies can therefore sit in many cells.
                                    if (((cell.Value is ViewInfo && cell.Value == info && info.Action == ViewInfo.ViewInfoAction.None)
                                        || (cell.Value is string && object.Equals(cell.Value, info.DisplayName) && _views.ContainsKey((string)cell.Value)))
                                        && cell != dgMap.CurrentCell)
                                    {
                                        // Обнулить вид
                                        dataGridViewRow.Cells[i].OwningRow.GetBoundRow()[cell.OwningColumn.DataPropertyName] = this._emptyData;
                                    }
                                    // Собрать пустые строки для удаления
                                    if (dataGridViewRow.Cells[i].Value != null && ((dataGridViewRow.Cells[i].Value is ViewInfo && !string.IsNullOrEmpty(((ViewInfo)dataGridViewRow.Cells[i].Value).Type)) || (dataGridViewRow.Cells[i].Value is string && !object.Equals(dataGridViewRow.Cells[i].Value, this._emptyData.DisplayName))))
                                    {
                                        // A row is kept when any view cell holds a ViewInfo with a
                                        // Type or a string other than the placeholder's
                                        // DisplayName. Otherwise it is queued and removed after
                                        // the scan, so the loop never deletes rows it is still
                                        // walking.
                                        forRemove = false;
                                    }
                                }
                                if (forRemove)
                                {
                                    rowsForRemove.Add(dataGridViewRow);
                                }
                            }
                            // Добавить в старый листы заполнение или удаление
                            if (!IsEmpty(_oldValue) && (_oldValue.Action != ViewInfo.ViewInfoAction.Duplicate))
                            {
                                // A displaced view gets a new row only if it was a real,
                                // non-duplicate view; a displaced duplicate copy is dropped
                                // without a new row.
                                DataRow newRow = this._data.NewRow();
                                newRow[0] = Ac.Mui.Localization.GetString("lbNewDrawing");

                                if (this.checkBoxGroupViewsByType != null
                                    && this.checkBoxGroupViewsByType.Checked)
                                {
                                    // Grouped columns only list views of their template's type, so
                                    // the displaced view goes into the first column whose template
                                    // shares its ViewType, and every other cell gets the
                                    // placeholder.
                                    bool writeOnce = false;
                                    for (int i = 1; i < this.dgMap.Columns.Count; i++)
                                    {
                                        ViewInfo viewiewTemplate = this._templatesViews.ElementAt(i - 1);
                                        if (!writeOnce 
                                            && viewiewTemplate.ViewType == _oldValue.ViewType)
                                        {
                                            newRow[i] = _oldValue;
                                            writeOnce = true;
                                        }
                                        else
                                        {
                                            newRow[i] = _emptyData;
                                        }
                                    }
                                }
                                else
                                {
                                    // In the flat layout the displaced view starts the new row in
                                    // the first view column, and the rest get the placeholder.
                                    newRow[1] = _oldValue;
                                    for (int i = 2; i < this._data.Columns.Count; i++)
                                    {
                                        newRow[i] = this._emptyData;
                                    }
                                }

                                this._data.Rows.Add(newRow);
                            }

                            // Удалить пустые строки
                            foreach (DataGridViewRow row2 in rowsForRemove)
                            {
                                // The grid's new-row entry has no data row behind it; failures
                                // while removing a bound row are ignored.
                                if (!row2.IsNewRow)
                                {
                                    try
                                    {
                                        this._data.Rows.Remove(row2.GetBoundRow());
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Runs even if an update fails, so the guard never stays set, and the
                            // next selection is compared with this one.
                            this._isEditing = false;
                            this._oldValue = info;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the cell's value before editing, resolving a string by DisplayName; other values
        /// leave _oldValue null, which comboBox_SelectedIndexChanged treats as nothing to displace.
        /// </summary>
        private void dgMap_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            this._oldValue = null;
            if (this.dgMap.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is ViewInfo)
            {
                this._oldValue = this.dgMap.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as ViewInfo;
            }
            else if (this.dgMap.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is string && this._views.ContainsKey((string)this.dgMap.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
            {
                this._oldValue = this._views[(string)this.dgMap.Rows[e.RowIndex].Cells[e.ColumnIndex].Value];
            }
        }

        /// <summary>
        /// Handler for the template-row layout. Row 0 gets read-only text cells instead of combo
        /// boxes, and template views are removed from every combo column's list.
        /// </summary>
        private void dgMap_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            var firstRow = dgMap.Rows[0];
            firstRow.DefaultCellStyle.BackColor = Color.Khaki;
            
            for (int index = 0; index < firstRow.Cells.Count; index++)
            {
                var cell = firstRow.Cells[index] as DataGridViewComboBoxCell;
                if (cell != null)
                {
                    firstRow.Cells[index] = new DataGridViewTextBoxCell();
                    firstRow.Cells[index].ReadOnly = true;
                }
            }
            foreach (DataGridViewColumn column in dgMap.Columns)
            {
                var col = column as DataGridViewComboBoxColumn;
                if (col != null)
                {
                    int itemIndex = 0;
                    // The index only advances when nothing is removed, since removing an item
                    // shifts the later ones down.
                    while (itemIndex < col.Items.Count)
                    {
                        var cellValue = col.Items[itemIndex] as ViewInfo;
                        if (_templatesViews.Contains(cellValue))
                        {
                            col.Items.Remove(cellValue);
                        }
                        else
                        {
                            itemIndex++;
                        }
                    }
                }
            }
            // Row 0 stays in the table but is hidden from the user.
            this.dgMap.Rows[0].Visible = false;
            this.ClearRows();
        }
        /// <summary>
        /// Trims rows after binding. One-row mode keeps only rows 0 and 1, the template row and a
        /// single sheet row. Otherwise, rows from index 2 whose view cells all show blank text or
        /// emptyCellString are removed; rows 0 and 1 are always kept.
        /// </summary>
        private void ClearRows()
        {
            if (_oneRowMapping)
            {

                int count = dgMap.Rows.Count;
                // Counts down so RemoveAt does not shift rows still to be visited.
                for (int i = count - 1; i > 1; i--)
                {
                    dgMap.Rows.RemoveAt(i);
                }

                return;
            }

            List<DataGridViewRow> rowsToRemove = new List<DataGridViewRow>();

            int resultViewIndex = 2;
            int resultViewsCount = dgMap.Rows.Count;
            int columnsCount = dgMap.Columns.Count;
            string emptyCellString = " () : " + Ac.Mui.Localization.GetString("lbEmptyPlus");

            for (int i = resultViewIndex; i < resultViewsCount; i++)
            {
                bool isEmptyRow = true;

                for (int j = 1; j < columnsCount; j++)
                {
                    string cellFormattedValue = dgMap.Rows[i].Cells[j].FormattedValue.ToString();

                    // Only the formatted text is compared, so any value that formats as
                    // emptyCellString counts as empty.
                    if (cellFormattedValue == emptyCellString || cellFormattedValue == "")
                        continue;
                    else
                    {
                        isEmptyRow = false;
                        break;
                    }

                }

                if (isEmptyRow)
                {
                    rowsToRemove.Add(dgMap.Rows[i]);
                }
            }

            // Removal waits until the scan ends so the indices used above stay valid.
            foreach (DataGridViewRow rowToRemove in rowsToRemove)
            {
                dgMap.Rows.Remove(rowToRemove);
            }
        }

        /// <summary>
        /// Having a handler stops the grid from showing its default error dialog, for example when
        /// a cell value is not among the combo items.
        /// </summary>
        private void dgMap_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        #region Events Handling

        /// <summary>
        /// The dialog closes with OK only when CheckViews passes; otherwise it stays open after the
        /// message is shown.
        /// </summary>
        public void buttonOK_Click(object sender, EventArgs e)
        {
            if (CheckViews())
            {
                base.DialogResult = DialogResult.OK;
                base.Close();
            }
        }

        /// <summary>
        /// In one-row mode row 0, the template row, is skipped. Each sheet row may hold at most one
        /// 3D view that has an assembly instance. On a second one the message is shown and the
        /// dialog stays open. Only cells holding a ViewInfo object are checked.
        /// </summary>
        private bool CheckViews()
        {
            for (int j = (this._oneRowMapping ? 1 : 0); j < _data.Rows.Count; j++)
            {
                DataRow row = _data.Rows[j];
                bool isAssembly = false;
                for (int i = 1; i < _data.Columns.Count; i++)
                {
                    ViewInfo info = row[_data.Columns[i].ColumnName] as ViewInfo;
                    if (info != null
                        && info.AssemblyInstance != null
                        && info.ViewType == ViewType.ThreeD)
                    {
                        if (isAssembly)
                        {
                            UtilitiesSS.ShowMessage("msg25");
                            return false;
                        }
                        isAssembly = true;
                    }
                }
            }
            return true;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion

        /// <summary>
        /// Removes the rows of all selected cells. Row indices are de-duplicated and sorted
        /// descending so each removal leaves the indices still to be removed unchanged. Rows 0 and
        /// 1 are never removed, and any failure is ignored.
        /// </summary>
        private void miDeleteMaping_Click(object sender, EventArgs e)
        {
            try 
            {
                IEnumerable<int> list = (
                            from c in dgMap.SelectedCells.Cast<DataGridViewCell>()
                            orderby c.OwningRow.Index descending
                            select c into c
                            select c.OwningRow.Index).Distinct<int>();

                foreach (int i in list)
                {
                    if (i > 1)
                    {
                        dgMap.Rows.RemoveAt(i);
                    }
                }
            }
            catch 
            { 
            }

        }

        /// <summary>
        /// Builds the layout with a template row. Row 0 holds the template views, and config.Views
        /// are dealt out from row 1 onward, filling each row left to right before starting the
        /// next.
        /// </summary>
        private void InitForm(IEnumerable<ViewInfo> templateViews, SheetGeneratorInfo config)
        {
            ClearData();

            _data.Columns.Add(GlobalConstantsSS.ColumnName_SheetName, typeof(string));

            dgMap.AutoGenerateColumns = false;
            dgMap.Columns.Add(GlobalConstantsSS.ColumnName_SheetName, Ac.Mui.Localization.GetString("lbSheetName"));
            dgMap.Columns[0].DataPropertyName = GlobalConstantsSS.ColumnName_SheetName;
            dgMap.Columns[0].DefaultCellStyle.BackColor = SystemColors.ControlLight;
            int templateViewsCount = templateViews.Count();

            DataRow templateViewRow = _data.Rows.Add();
            templateViewRow[0] = Ac.Mui.Localization.GetString("lbTemplatePlus");
            // Заполнить Шаблоном 
            for (int i = 1; i <= templateViewsCount; i++)
            {
                ViewInfo templateView = templateViews.ElementAt(i - 1);

                DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn();
                col.DisplayMember = GlobalConstantsSS.ColumnName_DisplayName;
                // In one-row mode a column offers only the template view and the config views.
                // Otherwise it also offers the placeholder and, for a template without an assembly
                // instance, a clone marked Duplicate.
                if (!_oneRowMapping)
                {
                    col.Items.Add(_emptyData);
                    if (templateView.AssemblyInstance == null)
                    {
                        var item2 = templateView.Clone();
                        item2.Action = ViewInfo.ViewInfoAction.Duplicate;
                        col.Items.Add(item2);
                    }
                }
                col.Items.Add(templateView);
                // Null values pushed from a cell into the table become the placeholder.
                col.DefaultCellStyle.DataSourceNullValue = _emptyData;
                // Заполнить список
                foreach (ViewInfo item in config.Views)
                {
                    col.Items.Add(item);
                }
                col.Sorted = true;
                col.Name = GlobalConstantsSS.ColumnName_View + i.ToString();
                col.HeaderText = templateView.DisplayName;
                col.DataPropertyName = GlobalConstantsSS.ColumnName_View + i.ToString();

                dgMap.Columns.Add(col);

                DataColumn newColumn = new DataColumn(
                    GlobalConstantsSS.ColumnName_View + i.ToString(),
                    typeof(ViewInfo));
                _data.Columns.Add(newColumn);

                templateViewRow[i] = templateView;

                // Display names are the lookup keys used when a cell holds a string.
                _views.Add(templateView.DisplayName, templateView);
            }

            int totalRowsCount = (int)Math.Ceiling(config.Views.Count / (double)templateViewsCount);
            int row1 = 0;
            int col1 = 0;

            for (int j = 0; j < config.Views.Count; j++)
            {
                // Example with 5 views and 2 templates: j = 0..4 goes to (row 1, col 1), (1, 2),
                // (2, 1), (2, 2), (3, 1), with rows added as needed.
                row1 = (j / templateViewsCount) + 1;
                DataRow row = null;
                if (row1 >= _data.Rows.Count)
                    row = _data.Rows.Add();
                else
                    row = _data.Rows[row1];

                col1 = (j % templateViewsCount) + 1;

                row[0] = Ac.Mui.Localization.GetString("lbNewDrawing");
                row[col1] = config.Views[j];

                if (!_views.ContainsKey(config.Views[j].DisplayName))
                {
                    _views.Add(config.Views[j].DisplayName, config.Views[j]);
                }
            }
            // After the loop col1 points past the last filled column; in the example row 3 column
            // 2 gets the placeholder. Only that one cell is set here.
            col1++;

            if (col1 < dgMap.Columns.Count)
            {
                _data.Rows[row1][col1] = _emptyData;
            }

            // Bind Datamember
            dgMap.DataSource = _data;

            // Форматирование
            dgMap.Rows[0].ReadOnly = true;
            // Row 0 and the sheet label column are read-only, and row 0 is hidden.
            dgMap.Columns[0].ReadOnly = true;

            dgMap.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            dgMap.Rows[0].Visible = false;

            // In one-row mode the sheet label column is hidden as well.
            if (_oneRowMapping)
            {
                this.dgMap.Columns[GlobalConstantsSS.ColumnName_SheetName].Visible = false;
            }
        }

        /// <summary>
        /// Builds the flat layout without a template row: every row is a sheet, and config.Views
        /// are dealt out from row 0, left to right. A column lists neither the template view itself
        /// nor any config view with the template's Id.
        /// </summary>
        private void InitFormNew(IEnumerable<ViewInfo> templateViews, SheetGeneratorInfo config)
        {
            ClearData();

            _data.Columns.Add(GlobalConstantsSS.ColumnName_SheetName, typeof(string));

            dgMap.AutoGenerateColumns = false;
            dgMap.Columns.Add(GlobalConstantsSS.ColumnName_SheetName, Ac.Mui.Localization.GetString("lbSheetName"));
            dgMap.Columns[0].DataPropertyName = GlobalConstantsSS.ColumnName_SheetName;
            dgMap.Columns[0].DefaultCellStyle.BackColor = SystemColors.ControlLight;
            int templateViewsCount = templateViews.Count();

            // Заполнить Шаблоном 
            for (int i = 1; i <= templateViewsCount; i++)
            {
                ViewInfo templateView = templateViews.ElementAt(i - 1);

                DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn();
                col.DisplayMember = GlobalConstantsSS.ColumnName_DisplayName;
                col.Items.Add(_emptyData);
                if (templateView.AssemblyInstance == null)
                {
                    ViewInfo item = templateView.Clone();
                    item.Action = ViewInfo.ViewInfoAction.Duplicate;
                    col.Items.Add(item);
                }
                col.DefaultCellStyle.DataSourceNullValue = _emptyData;
                // Заполнить список
                foreach (ViewInfo item in config.Views)
                {
                    if (item.Id != templateView.Id)
                        col.Items.Add(item);
                }
                col.Sorted = true;
                col.Name = GlobalConstantsSS.ColumnName_View + i.ToString();
                col.HeaderText = templateView.DisplayName;
                col.DataPropertyName = GlobalConstantsSS.ColumnName_View + i.ToString();

                dgMap.Columns.Add(col);

                DataColumn newColumn = new DataColumn(
                    GlobalConstantsSS.ColumnName_View + i.ToString(),
                    typeof(ViewInfo));
                _data.Columns.Add(newColumn);

                if (!_views.ContainsKey(templateView.DisplayName))
                {
                    _views.Add(templateView.DisplayName, templateView);
                }
            }

            int totalRowsCount = (int)Math.Ceiling(config.Views.Count / (double)templateViewsCount);
            int row1 = 0;
            int col1 = 0;

            for (int j = 0; j < config.Views.Count; j++)
            {
                // Example with 5 views and 2 templates: rows 0, 0, 1, 1, 2 and columns 1, 2, 1, 2,
                // 1.
                row1 = j / templateViewsCount;
                DataRow row = null;
                if (row1 >= _data.Rows.Count)
                    row = _data.Rows.Add();
                else
                    row = _data.Rows[row1];

                col1 = (j % templateViewsCount) + 1;

                row[0] = Ac.Mui.Localization.GetString("lbNewDrawing");
                row[col1] = config.Views[j];

                if (!_views.ContainsKey(config.Views[j].DisplayName))
                {
                    _views.Add(config.Views[j].DisplayName, config.Views[j]);
                }
            }
            col1++;

            // Unlike InitForm, every remaining cell of the last row gets the placeholder; in the
            // example, row 2 column 2.
            if (col1 < dgMap.Columns.Count)
            {
                for (int c = col1; c < dgMap.Columns.Count; c++)
                {
                    _data.Rows[row1][c] = _emptyData;
                }
            }

            // Bind Datamember
            dgMap.DataSource = _data;

			// Binding is suspended while the label column is made read-only and auto-sized, then
			// resumed.
			CurrencyManager cm = (CurrencyManager)this.BindingContext[dgMap.DataSource];
			cm.SuspendBinding();

            // Форматирование
            dgMap.Columns[0].ReadOnly = true;

            dgMap.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			
			cm.ResumeBinding();

            // The check box is shown only when at least one config view shares a ViewType with
            // some template; it is never hidden again here.
            if (this.checkBoxGroupViewsByType != null)
            {
                if (config.Views.Any(x => templateViews.Any(t => t.ViewType == x.ViewType)))
                {
                    this.checkBoxGroupViewsByType.Visible = true;
                }
            }
        }

        /// <summary>
        /// Builds the layout in which each column lists only views of its template's ViewType,
        /// other than the template itself. Only config views whose type matches some template are
        /// placed in rows.
        /// </summary>
        private void InitFormWithGrouped(IEnumerable<ViewInfo> templateViews, SheetGeneratorInfo config)
        {
            ClearData();

            // Removing before adding keeps one subscription, since the two-argument constructor
            // has already added this handler.
            this.dgMap.CurrentCellDirtyStateChanged -= new EventHandler(this.dgMap_CurrentCellDirtyStateChanged);
            this.dgMap.CurrentCellDirtyStateChanged += new EventHandler(this.dgMap_CurrentCellDirtyStateChanged);

            _data.Columns.Add(GlobalConstantsSS.ColumnName_SheetName, typeof(string));

            dgMap.AutoGenerateColumns = false;
            dgMap.Columns.Add(GlobalConstantsSS.ColumnName_SheetName, Ac.Mui.Localization.GetString("lbSheetName"));
            dgMap.Columns[0].DataPropertyName = GlobalConstantsSS.ColumnName_SheetName;
            dgMap.Columns[0].DefaultCellStyle.BackColor = SystemColors.ControlLight;
            int templateViewsCount = templateViews.Count();

            // Заполнить Шаблоном 
            for (int i = 1; i <= templateViewsCount; i++)
            {
                ViewInfo templateView = templateViews.ElementAt(i - 1);

                DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn();
                col.DisplayMember = GlobalConstantsSS.ColumnName_DisplayName;
                col.Items.Add(_emptyData);
                if (templateView.AssemblyInstance == null)
                {
                    ViewInfo item = templateView.Clone();
                    item.Action = ViewInfo.ViewInfoAction.Duplicate;
                    col.Items.Add(item);
                }
                col.DefaultCellStyle.DataSourceNullValue = _emptyData;
                // Заполнить список
                foreach (ViewInfo item in config.Views)
                {
                    if (item.Id != templateView.Id)
                    {
                        if (item.ViewType == templateView.ViewType)
                        {
                            col.Items.Add(item);
                        }
                    }
                }
                col.Sorted = true;
                col.Name = GlobalConstantsSS.ColumnName_View + i.ToString();
                col.HeaderText = templateView.DisplayName;
                col.DataPropertyName = GlobalConstantsSS.ColumnName_View + i.ToString();

                dgMap.Columns.Add(col);

                DataColumn newColumn = new DataColumn(
                    GlobalConstantsSS.ColumnName_View + i.ToString(),
                    typeof(ViewInfo));
                _data.Columns.Add(newColumn);

                if (!_views.ContainsKey(templateView.DisplayName))
                {
                    _views.Add(templateView.DisplayName, templateView);
                }
            }

            var groups = config.Views.GroupBy(i => i.ViewType);

            if (groups != null && groups.Count() > 0)
            {
                var views = new List<ViewInfo>();
                foreach (var group in groups)
                {
                    // Only ViewType groups that match some template are kept.
                    if (group != null && group.Count() > 0 && _templatesViews.Any(x => x.ViewType == group.Key))
                    {
                        views.AddRange(group.ToList());
                    }
                }
                // When no view matches any template type, the table is left unbound and the grid
                // shows only its columns.
                if (views != null && views.Count > 0)
                {
                    List<int> assignedViews = new List<int>();
                    // Each type needs ceil(views of type / templates of type) rows; the largest
                    // wins. Example: 5 plans and 2 sections, one template each, give 5 rows.
                    int rowsCount = views.GroupBy(v => v.ViewType).Max(g => (int)Math.Ceiling(g.Count() / (double)_templatesViews.Count(t => t.ViewType == g.Key)));
                    for (int i = 0; i < rowsCount; i++)
                    {
                        DataRow newRow = _data.Rows.Add();
                        newRow[0] = Ac.Mui.Localization.GetString("lbNewDrawing");

                        // Each cell takes the first not yet placed view of its template's type, in
                        // config order, or else the placeholder. Example: two plan templates and
                        // three plans A, B and C give rows [A, B] and [C, placeholder].
                        for (int j = 1; j < this.dgMap.Columns.Count; j++)
                        {
                            ViewInfo viewiewTemplate = templateViews.ElementAt(j - 1);
                            bool flag = false;
                            foreach (ViewInfo item2 in views)
                            {
                                // assignedViews holds Ids, so a view is placed at most once even
                                // when several columns share a type.
                                if (!assignedViews.Any(x => x == item2.Id) && item2.ViewType == viewiewTemplate.ViewType)
                                {
                                    newRow[j] = item2;
                                    assignedViews.Add(item2.Id);
                                    flag = true;
                                    break;
                                }
                            }
                            if (!flag) newRow[j] = this._emptyData;
                        }
                    }

                    // Bind Datamember
                    dgMap.DataSource = _data;

                    CurrencyManager cm = (CurrencyManager)this.BindingContext[dgMap.DataSource];
                    cm.SuspendBinding();

                    // Форматирование
                    dgMap.Columns[0].ReadOnly = true;

                    dgMap.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

                    cm.ResumeBinding();
                }
            }
        }

        /// <summary>
        /// Unbinds the grid before clearing rows and columns and replaces _views and _data, so each
        /// builder starts from an empty grid and table.
        /// </summary>
        private void ClearData()
        {
            if (dgMap.DataSource != null)
            {
                dgMap.DataSource = null;
            }
            _views = new Dictionary<string, ViewInfo>();
            _data = new DataTable();
            if (dgMap.Rows != null && dgMap.Rows.Count > 0)
            {
                dgMap.Rows.Clear();
            }
            if (dgMap.Columns != null && dgMap.Columns.Count > 0)
            {
                dgMap.Columns.Clear();
            }
        }

        /// <summary>
        /// Ending the edit as soon as a cell turns dirty commits a combo choice to the bound row
        /// right away, instead of when the cell loses focus.
        /// </summary>
        private void dgMap_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv != null)
            {
                if (dgv.SelectedCells.Count > 0)
                {
                    this.dgMap.EndEdit();
                }
            }
        }

        /// <summary>
        /// Places the form with the SetFormLocationByMouse extension when it loads.
        /// </summary>
        private void FormViewMapping_Load(object sender, EventArgs e)
        {
            this.SetFormLocationByMouse();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.butoonPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxGroupViewsByType = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.dgMap = new System.Windows.Forms.DataGridView();
            this.cmMain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miDeleteMaping = new System.Windows.Forms.ToolStripMenuItem();
            this.butoonPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMap)).BeginInit();
            this.cmMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // butoonPanel
            // 
            this.butoonPanel.Controls.Add(this.tableLayoutPanel1);
            this.butoonPanel.Controls.Add(this.tableLayoutPanel4);
            this.butoonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.butoonPanel.Location = new System.Drawing.Point(0, 315);
            this.butoonPanel.Name = "butoonPanel";
            this.butoonPanel.Size = new System.Drawing.Size(622, 33);
            this.butoonPanel.TabIndex = 5;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.checkBoxGroupViewsByType, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(128, 23);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // checkBoxGroupViewsByType
            // 
            this.checkBoxGroupViewsByType.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxGroupViewsByType.AutoSize = true;
            this.checkBoxGroupViewsByType.Location = new System.Drawing.Point(3, 3);
            this.checkBoxGroupViewsByType.Name = "checkBoxGroupViewsByType";
            this.checkBoxGroupViewsByType.Size = new System.Drawing.Size(122, 17);
            this.checkBoxGroupViewsByType.TabIndex = 0;
            this.checkBoxGroupViewsByType.Text = "Group views by type";
            this.checkBoxGroupViewsByType.UseVisualStyleBackColor = true;
            this.checkBoxGroupViewsByType.Visible = false;
            this.checkBoxGroupViewsByType.CheckedChanged += new System.EventHandler(this.checkBoxGroupViewsByType_CheckedChanged);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.buttonOK, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.buttonCancel, 2, 0);
            this.tableLayoutPanel4.Location = new System.Drawing.Point(438, 1);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(172, 29);
            this.tableLayoutPanel4.TabIndex = 7;
            // 
            // buttonOK
            // 
            this.buttonOK.AutoSize = true;
            this.buttonOK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonOK.Location = new System.Drawing.Point(3, 3);
            this.buttonOK.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonCancel.Location = new System.Drawing.Point(89, 3);
            this.buttonCancel.MinimumSize = new System.Drawing.Size(80, 0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // dgMap
            // 
            this.dgMap.AllowUserToAddRows = false;
            this.dgMap.AllowUserToDeleteRows = false;
            this.dgMap.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgMap.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgMap.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgMap.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgMap.ContextMenuStrip = this.cmMain;
            this.dgMap.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgMap.Location = new System.Drawing.Point(12, 12);
            this.dgMap.Name = "dgMap";
            this.dgMap.Size = new System.Drawing.Size(598, 303);
            this.dgMap.TabIndex = 6;
            this.dgMap.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgMap_CellBeginEdit);
            this.dgMap.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgMap_DataError);
            this.dgMap.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgMap_EditingControlShowing);
            // 
            // cmMain
            // 
            this.cmMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDeleteMaping});
            this.cmMain.Name = "cmMain";
            this.cmMain.Size = new System.Drawing.Size(152, 26);
            // 
            // miDeleteMaping
            // 
            this.miDeleteMaping.Name = "miDeleteMaping";
            this.miDeleteMaping.Size = new System.Drawing.Size(151, 22);
            this.miDeleteMaping.Text = "Delete Maping";
            this.miDeleteMaping.Click += new System.EventHandler(this.miDeleteMaping_Click);
            // 
            // FormViewMapping
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 348);
            this.Controls.Add(this.dgMap);
            this.Controls.Add(this.butoonPanel);
            this.Name = "FormViewMapping";
            this.ShowIcon = false;
            this.Text = "Multiple View Mapping";
            this.Load += new System.EventHandler(this.FormViewMapping_Load);
            this.butoonPanel.ResumeLayout(false);
            this.butoonPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMap)).EndInit();
            this.cmMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
