using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// A dialog listing a data view in a grid: columns get the given widths and headers and are
    /// hidden where visible says false (columns past the array stay visible). OK keeps the rows
    /// the user selected or ticked.
    /// </summary>
    public class FormShowData : Form
    {
        public DataGridView dataGrid;
        public Label _msg;

        /// <summary>
        /// The row below the grid holding the count text (column 0) and a tool's own controls.
        /// </summary>
        public TableLayoutPanel tableLayoutPanelContainer;

        public TableLayoutPanel TableLayoutPanel1;

        /// <summary>
        /// The text before the selected row count; with it the count reads "text - n".
        /// </summary>
        public string _rowsSelected;
        private readonly Button _buttonOK;
        private readonly Button _buttonCancel;

        private readonly Label _selectionExplanation;

        public event EventHandler ShowDataAfterShown;
        public event DataGridViewCellEventHandler ShowDataCellDoubleClick;

        /// <summary>
        /// Raised when the selection changes and once the dialog is shown; a handler writes the
        /// statistics itself, otherwise _msg gets the selected and total row counts.
        /// </summary>
        public event EventHandler SetStatisticsEvent;

        /// <summary>
        /// The count text, with {0} for the selected rows and {1} for the total.
        /// </summary>
        public string FormatedMessage { get; set; }

        public int ItemsCount { get; }

        private bool _showSelectionExplanation = true;

        /// <summary>
        /// Shows, for a grid that allows several rows, how to select more than one.
        /// </summary>
        public bool ShowSelectionExplanation
        {
            get => _showSelectionExplanation;
            set
            {
                _showSelectionExplanation = value;
                _selectionExplanation.Visible = value && dataGrid.MultiSelect;
            }
        }

        public FormShowData(DataView dataView, string caption, DataGridViewSelectionMode selectionMode, bool[] visible, int[] widths, string[] headers, int count)
            : this(dataView, caption, selectionMode, visible, widths, headers)
        {
            ItemsCount = count;
        }

        public FormShowData(DataView dataView, string caption, DataGridViewSelectionMode selectionMode, bool[] visible, int[] widths, string[] headers)
        {
            Text = caption;
            Size = new Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            dataGrid = new DataGridView
            {
                Name = "dataGrid", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = selectionMode, ReadOnly = true, AutoGenerateColumns = true,
            };
            dataGrid.BindingContext = new BindingContext();
            _msg = new Label { Name = "_msg", Anchor = AnchorStyles.Left, AutoSize = true };
            tableLayoutPanelContainer = new TableLayoutPanel { Name = "tableLayoutPanelContainer", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 3, RowCount = 1 };
            tableLayoutPanelContainer.Controls.Add(_msg, 0, 0);
            _selectionExplanation = new Label
            {
                Name = "labelSelectionExplanation", Dock = DockStyle.Top, AutoSize = true,
                Text = Ac.Mui.Localization.GetString("labelSelectionExplanation", "Hold Ctrl or Shift to select more rows."),
            };
            _buttonOK = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            _buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            TableLayoutPanel1 = new TableLayoutPanel { Name = "TableLayoutPanel1", Dock = DockStyle.Bottom, AutoSize = true, ColumnCount = 2, RowCount = 1 };
            TableLayoutPanel1.Controls.Add(_buttonOK, 0, 0);
            TableLayoutPanel1.Controls.Add(_buttonCancel, 1, 0);
            Controls.Add(dataGrid);
            Controls.Add(tableLayoutPanelContainer);
            Controls.Add(_selectionExplanation);
            Controls.Add(TableLayoutPanel1);
            AcceptButton = _buttonOK;
            CancelButton = _buttonCancel;
            dataGrid.DataSource = dataView;
            for (int i = 0; i < dataGrid.Columns.Count; i++)
            {
                DataGridViewColumn column = dataGrid.Columns[i];
                if (visible != null && i < visible.Length)
                    column.Visible = visible[i];
                if (widths != null && i < widths.Length)
                    column.Width = widths[i];
                if (headers != null && i < headers.Length)
                    column.HeaderText = headers[i];
            }
            dataGrid.CellDoubleClick += (s, e) => ShowDataCellDoubleClick?.Invoke(s, e);
            Shown += (s, e) => ShowDataAfterShown?.Invoke(this, e);
            Shown += (s, e) =>
            {
                _selectionExplanation.Visible = _showSelectionExplanation && dataGrid.MultiSelect;
                SetStatistics();
            };
            dataGrid.SelectionChanged += (s, e) => SetStatistics();
            Ac.Mui.Localization.SetControlsText(this);
        }

        private void SetStatistics()
        {
            if (SetStatisticsEvent != null)
            {
                SetStatisticsEvent(this, EventArgs.Empty);
                return;
            }
            if (_rowsSelected != null)
                _msg.Text = _rowsSelected + " - " + dataGrid.SelectedRows.Count;
            else if (ItemsCount > 0 || !string.IsNullOrEmpty(FormatedMessage))
                _msg.Text = string.Format(FormatedMessage ?? "{0} / {1}", dataGrid.SelectedRows.Count, ItemsCount > 0 ? ItemsCount : dataGrid.Rows.Count);
        }
    }
}
