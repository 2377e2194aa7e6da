/*
 * Shows a dialog in which each template view becomes a combo-box column in a grid bound to a
 * DataTable. For each row and column, the user picks an empty placeholder, a duplicate of that
 * template view, or one of the configured views. The constructor builds the table and the grid
 * side by side: row 0 holds the template views and is hidden, and row 1 starts filled with the
 * shared empty placeholder. Combo selections are written straight into the bound DataRow, guarded
 * by a re-entry flag and compared with the value captured when editing began. After the dialog
 * closes, ViewMap turns the cells back into ViewInfo lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using BrinoNo.Revit.Extentions.Common.Controls;
using BrinoNo.Revit.SmartSheets.Classes;


using Ac.Mui;

namespace BrinoNo.Revit.SmartSheets.Forms
{
    internal class FormViewAllMapping : Form
    {
        #region private  
        /// <summary>
        /// Kept as passed in; the constructor enumerates it once per column with ElementAt.
        /// </summary>
        private IEnumerable<ViewInfo> _templatesViews;

        /// <summary>
        /// Value the cell held when editing began; a combo selection equal to it is not written
        /// back.
        /// </summary>
        private ViewInfo _oldValue = null;

        /// <summary>
        /// Set while a selection is being written into the bound row, so a SelectedIndexChanged
        /// raised by that write is ignored.
        /// </summary>
        private bool _isEditing = false;

        /// <summary>
        /// Template views keyed by DisplayName, used to resolve cells holding a string.
        /// Dictionary.Add throws if two template views share a display name.
        /// </summary>
        private Dictionary<string, ViewInfo> _views = new Dictionary<string, ViewInfo>();

        /// <summary>
        /// Shared placeholder instance; IsEmpty recognises it by reference, and it is the null
        /// value of every view column.
        /// </summary>
        private ViewInfo _emptyData = new ViewInfo() { Name = Localization.GetString("lbEmptyPlus") };

        System.Data.DataTable _data = new System.Data.DataTable();

        private Panel butoonPanel;
        private DataGridView dgMap;
        private TableLayoutPanel tableLayoutPanel4;
        private Button buttonCancel;
        private Button buttonOK;

        private System.ComponentModel.IContainer components = null;

        public List<List<ViewInfo>> ViewMap
        {
            get
            {
                var ret = new List<List<ViewInfo>>();

                // Starts at row 1 and column 1 to skip the hidden template row and the sheet-name
                // column.
                for (int ir = 1; ir < _data.Rows.Count; ir++)
                {
                    var row = new List<ViewInfo>();

                    for (int ic = 1; ic < _data.Columns.Count; ic++)
                    {
                        ViewInfo vinfo = null;
                        if (_data.Rows[ir][ic] is ViewInfo)
                        {
                            vinfo = _data.Rows[ir][ic] as ViewInfo;
                        }
                        else if (_data.Rows[ir][ic] is string)
                        {
                            if (_views.ContainsKey(_data.Rows[ir][ic] as string))
                            {
                                vinfo = _views[_data.Rows[ir][ic] as string];
                            }
                            else
                            {
                                var key = (_data.Rows[ir][ic] as string).Replace(ViewInfo.DuplicatePrefix, string.Empty);
                                if (_views.ContainsKey(key))
                                {
                                    vinfo = _views[key].Clone();

                                    vinfo.Action = ViewInfo.ViewInfoAction.Duplicate;
                                }
                            }
                        }

                        if (!IsEmpty(vinfo))
                            row.Add(vinfo);
                    }

                    // A row whose cells are all empty still adds an empty list, so the result
                    // keeps one entry per visible row.
                    ret.Add(row);
                }

                return ret;
            }
        }

        #endregion

        #region Constructors

        public FormViewAllMapping()
        {
            InitializeComponent();

            // Localized text is only applied at run time, not in the designer.
            if(!DesignMode)
                Localization.SetControlsText(this);
        }

        /// <summary>
        /// Builds the data columns and the grid columns together. For two template views, _data
        /// gets SheetName, View1 and View2, and the grid gets a hidden SheetName column plus two
        /// combo columns bound to those names.
        /// </summary>
        public FormViewAllMapping(IEnumerable<ViewInfo> templateViews, SheetGeneratorInfo config) : this()
        {
            _data.Columns.Add(GlobalConstantsSS.ColumnName_SheetName, typeof(string));

            dgMap.AutoGenerateColumns = false;
            dgMap.Columns.Add(GlobalConstantsSS.ColumnName_SheetName, Localization.GetString("lbSheetName"));
            dgMap.Columns[0].DataPropertyName = GlobalConstantsSS.ColumnName_SheetName;
            dgMap.Columns[0].DefaultCellStyle.BackColor = System.Drawing.SystemColors.ControlLight;
            dgMap.Columns[0].Visible = false;

            _templatesViews = templateViews;
            int viewsCount = templateViews.Count();

            var row = _data.Rows.Add();
            row[0] = Localization.GetString("lbTemplatePlus");

            for (int ic = 1; ic <= viewsCount; ic++)
            {
                var view = templateViews.ElementAt(ic - 1);
                var column = new DataGridViewComboBoxColumn();
                column.DisplayMember = GlobalConstantsSS.ColumnName_DisplayName;

                // Each combo column offers the empty placeholder, a Duplicate-marked clone of its
                // own template view, and every view in config.Views, sorted by display name.
                column.Items.Add(_emptyData);
                var dup = view.Clone();
                dup.Action = ViewInfo.ViewInfoAction.Duplicate;
                column.Items.Add(dup);
                // Makes a cleared cell store the placeholder rather than null.
                column.DefaultCellStyle.DataSourceNullValue = _emptyData;

                foreach (var viewConfig in config.Views)
                {
                    column.Items.Add(viewConfig);
                }

                column.Sorted = true;

                column.Name = GlobalConstantsSS.ColumnName_View + ic.ToString();
                column.HeaderText = view.DisplayName;
                column.DataPropertyName = GlobalConstantsSS.ColumnName_View + ic.ToString();
                dgMap.Columns.Add(column);

                var dc = new System.Data.DataColumn(GlobalConstantsSS.ColumnName_View + ic.ToString(), typeof(ViewInfo));
                _data.Columns.Add(dc);
                // Row 0 stores the template view under its own column, which is what the hidden
                // template row holds.
                row[ic] = view;

                _views.Add(view.DisplayName, view);
            }

            // The index must be 1 here because the new row is the second one after the template
            // row.
            AddEmptyRow(1);

            dgMap.DataSource = _data;

            dgMap.Rows[0].ReadOnly = true;
            dgMap.Columns[0].ReadOnly = true;
            dgMap.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // Moves the current position off row 0; the grid will not hide the row at the currency
            // manager's position.
            dgMap.BindingContext[_data].Position = 1;
            dgMap.Rows[0].Visible = false;
        }

        #endregion

        #region Private
        /// <summary>
        /// Appends a row and fills it with the placeholder. rowNum must be the index of the newly
        /// added row, since the loop writes to _data.Rows[rowNum] and not to the returned row.
        /// </summary>
        private void AddEmptyRow(int rowNum)
        {
            var row = _data.Rows.Add();
            row[0] = Localization.GetString("lbNewDrawing");

            for (int i = 0; i < _data.Columns.Count; i++)
            {
                _data.Rows[rowNum][i] = _emptyData;
            }
        }

        private void dgMap_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is ComboBox comboBox)
            {
                // Editing controls are reused between cells, so the handler is removed before
                // being added to keep it attached only once.
                comboBox.SelectedIndexChanged -= comboBox_SelectedIndexChanged;
                comboBox.SelectedIndexChanged += comboBox_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// A view is empty when it is null, has no Type, or is the shared placeholder instance.
        /// </summary>
        private bool IsEmpty(ViewInfo view)
        {
            bool ret = true;

            if (view != null && !string.IsNullOrEmpty(view.Type) && view != _emptyData)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Judges a grid cell the same way IsEmpty does. A string counts as empty when it is blank
        /// or equals the placeholder's display name.
        /// </summary>
        private bool IsCellEmpty(DataGridViewCell cell)
        {
            bool ret = true;

            if (cell != null && cell.Value != null)
            {
                if (cell.Value is ViewInfo)
                {
                    var view = (ViewInfo)cell.Value;
                    ret = IsEmpty(view);
                }
                else if (cell.Value is string)
                {
                    var data = (string)cell.Value;
                    if (!string.IsNullOrEmpty(data) && !string.Equals(data, _emptyData.DisplayName))
                        ret = false;
                }
            }

            return ret;
        }

        private void comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!_isEditing)
            {
                ComboBox comboBox = (ComboBox)sender;
                if (_oldValue != (ViewInfo)comboBox.SelectedItem)
                {
                    _isEditing = true;
                    ViewInfo selectedRow = null;
                    try
                    {
                        selectedRow = (ViewInfo)comboBox.SelectedItem;

                        // Writes the selection directly to the DataRow column named by the grid
                        // column's DataPropertyName, so the table changes before the cell edit is
                        // committed.
                        var row = dgMap.CurrentCell.OwningRow.GetBoundRow();

                        row[dgMap.CurrentCell.OwningColumn.DataPropertyName] = selectedRow;
                    }
                    finally
                    {
                        _isEditing = false;
                        _oldValue = selectedRow;
                    }
                }
            }
        }

        #endregion


        #region Events

        /// <summary>
        /// Captures the cell's current value as a ViewInfo. A string cell is resolved through
        /// _views, and an unknown string leaves _oldValue null.
        /// </summary>
        private void dgMap_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            _oldValue = null;
            if (dgMap.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is ViewInfo)
            {
                _oldValue = dgMap.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as ViewInfo;
            }
            else if (dgMap.Rows[e.RowIndex].Cells[e.ColumnIndex].Value is string)
            {
                if (_views.ContainsKey(dgMap.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string))
                {
                    _oldValue = _views[dgMap.Rows[e.RowIndex].Cells[e.ColumnIndex].Value as string];
                }
            }
        }

        /// <summary>
        /// Colours the template row and hides it again after each rebind. Any exception from hiding
        /// it is swallowed.
        /// </summary>
        private void dgMap_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            DataGridViewRow row = dgMap.Rows[0];
            row.DefaultCellStyle.BackColor = System.Drawing.Color.Khaki;
            try
            {
                dgMap.Rows[0].Visible = false;
            }
            catch { }
        }

        /// <summary>
        /// Handling the event with no body stops the grid from showing its default error dialog, so
        /// values it cannot convert are ignored.
        /// </summary>
        private void dgMap_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void FormViewAllMapping_Load(object sender, System.EventArgs e)
        {
            MyGUI.SetFormLocationByMouse(this);
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid lets users neither add nor delete rows, so only the rows created in code exist.
        /// EditOnEnter opens the combo editor as soon as a cell is entered.
        /// </summary>
        private void InitializeComponent()
        {
            this.butoonPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.dgMap = new System.Windows.Forms.DataGridView();
            this.butoonPanel.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMap)).BeginInit();
            this.SuspendLayout();
            // 
            // butoonPanel
            // 
            this.butoonPanel.Controls.Add(this.tableLayoutPanel4);
            this.butoonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.butoonPanel.Location = new System.Drawing.Point(0, 315);
            this.butoonPanel.Name = "butoonPanel";
            this.butoonPanel.Size = new System.Drawing.Size(622, 33);
            this.butoonPanel.TabIndex = 5;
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
            this.dgMap.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgMap.Location = new System.Drawing.Point(12, 12);
            this.dgMap.Name = "dgMap";
            this.dgMap.Size = new System.Drawing.Size(598, 303);
            this.dgMap.TabIndex = 6;
            this.dgMap.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgMap_CellBeginEdit);
            this.dgMap.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgMap_DataBindingComplete);
            this.dgMap.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgMap_DataError);
            this.dgMap.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgMap_EditingControlShowing);
            // 
            // FormViewAllMapping
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 348);
            this.Controls.Add(this.dgMap);
            this.Controls.Add(this.butoonPanel);
            this.Name = "FormViewAllMapping";
            this.ShowIcon = false;
            this.Text = "Multiple View Mapping";
            this.Load += new System.EventHandler(this.FormViewAllMapping_Load);
            this.butoonPanel.ResumeLayout(false);
            this.butoonPanel.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMap)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// Subclass of ElementBrowser that adds only a parameterless constructor calling the base
    /// constructor.
    /// </summary>
    public class ElementBrowserReview : ElementBrowser
    {
        #region Constructors

        public ElementBrowserReview() : base()
        {
        }

        #endregion
    }
}
