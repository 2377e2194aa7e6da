/*
 * Builds the insert dialog's layout in code and forwards every user action to one
 * InsertElementsControler. The constructor docks a left panel, a split right side and a button
 * row, then wires the tree, grid and button events to controller methods. Init must run before the
 * buttons are used. It hands the controller the application, category, element grid and library
 * folder, and then has it read the family symbols. ComponentsGrid adds a text column whenever its
 * bound DataTable gains one.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Panel = System.Windows.Forms.Panel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.Extentions.VB
{
    /// <summary>
    /// The insert dialog's panel: the component tree with a preview, the selected components, the
    /// rules of the current one and its rule parameters, and the buttons that drive its
    /// controller.
    /// </summary>
    public class InsertElementsControl : UserControl
    {
        public TreeView tvComponents = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        public DataGridView dataGridViewSelectedComponents = new ComponentsGrid { Dock = DockStyle.Fill, AllowUserToAddRows = false };
        public DataGridView dataGridViewRules = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        internal UserControlRuleParameters userControlRuleParametersData = new UserControlRuleParameters { Dock = DockStyle.Fill };
        /// <summary>
        /// A preview image docked under the tree, 128 pixels high and zoomed to fit.
        /// </summary>
        public PictureBox pictureBox = new PictureBox { Dock = DockStyle.Bottom, Height = 128, SizeMode = PictureBoxSizeMode.Zoom };
        public Button btAdd = new Button { Text = "Add" };
        public Button btRemove = new Button { Text = "Remove" };
        public Button btRemovePlus = new Button { Text = "Remove All" };
        public Button btInsert = new Button { Text = "Insert" };
        public Button btConfigure = new Button { Text = "Configure" };
        /// <summary>
        /// Starts at 0. The controller receives this label by ref in Init.
        /// </summary>
        public Label lbInsertedElements = new Label { Text = "0", AutoSize = true };
        public Label labelElementsInserted = new Label { AutoSize = true };
        /// <summary>
        /// Both are kept from Init for the Insert and Configure buttons.
        /// </summary>
        private DataGridView _elements;
        private string _libraryLocation;

        public InsertElementsControl()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btAdd, btRemove, btRemovePlus, btConfigure, btInsert, lbInsertedElements, labelElementsInserted });
            var left = new Panel { Dock = DockStyle.Left, Width = 250 };
            left.Controls.Add(tvComponents);
            left.Controls.Add(pictureBox);
            var right = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            right.Panel1.Controls.Add(dataGridViewSelectedComponents);
            var rules = new SplitContainer { Dock = DockStyle.Fill };
            rules.Panel1.Controls.Add(dataGridViewRules);
            rules.Panel2.Controls.Add(userControlRuleParametersData);
            right.Panel2.Controls.Add(rules);
            // The Fill panel is added first and the docked edges after it. WinForms lays docked
            // controls out in reverse order, so the Fill panel takes the space that the left panel
            // and the buttons leave.
            Controls.Add(right);
            Controls.Add(left);
            Controls.Add(buttons);
            // The label text comes from a localization key, with a default text passed along.
            labelElementsInserted.Text = Ac.Mui.Localization.GetString("labelElementsInserted", "elements inserted");

            // BeforeExpand takes the node by ref, so a local copy is passed. A node the controller
            // replaces is not written back to the event.
            tvComponents.BeforeExpand += (sender, e) =>
            {
                TreeNode node = e.Node;
                Controler.BeforeExpand(ref node);
            };
            tvComponents.AfterSelect += (sender, e) => Controler.AfterSelect(e.Node);
            dataGridViewSelectedComponents.CellValueChanged += (sender, e) => Controler.CellValueChanged(e.ColumnIndex, e.RowIndex);
            btAdd.Click += (sender, e) => Controler.Add1();
            btRemove.Click += (sender, e) => Controler.Remove();
            // Remove(true) is the Remove All variant.
            btRemovePlus.Click += (sender, e) => Controler.Remove(true);
            btConfigure.Click += (sender, e) => Controler.Configure(_libraryLocation);
            // _elements is passed by ref, so the controller can replace the grid this control
            // holds.
            btInsert.Click += (sender, e) => Controler.Insert2Model(ref _elements);
        }

        /// <summary>
        /// Created with the control and never replaced, so every handler above reaches the same
        /// controller.
        /// </summary>
        public InsertElementsControler Controler { get; } = new InsertElementsControler();

        /// <summary>
        /// Reads the rules of the library folder and the families of the document into the
        /// panel, for inserting around the elements of the grid (ElementObject), which are of the
        /// category.
        /// </summary>
        public void Init(UIApplication uiApp, Category category, DataGridView elements, string libraryLocation)
        {
            // A local copy of this is needed because a ref argument must be a variable.
            InsertElementsControl mainControl = this;
            _elements = elements;
            _libraryLocation = libraryLocation;
            Controler.Init(uiApp, ref mainControl, ref btRemovePlus, ref category, ref lbInsertedElements, ref labelElementsInserted, ref _elements, ref pictureBox, libraryLocation);
            Controler.ReadInsertFamiliesSymbols();
        }

        /// <summary>
        /// A grid that also shows the columns its table gains after it was bound.
        /// </summary>
        private class ComponentsGrid : DataGridView
        {
            private DataTable _table;

            /// <summary>
            /// Unhooks the previous table before switching, so columns added to it no longer reach
            /// this grid.
            /// </summary>
            protected override void OnDataSourceChanged(EventArgs e)
            {
                if (_table != null)
                {
                    _table.Columns.CollectionChanged -= TableColumnsChanged;
                }
                base.OnDataSourceChanged(e);
                _table = DataSource as DataTable;
                if (_table != null)
                {
                    _table.Columns.CollectionChanged += TableColumnsChanged;
                }
            }

            private void TableColumnsChanged(object sender, CollectionChangeEventArgs e)
            {
                // Only added columns are handled, and only when AutoGenerateColumns is on and no
                // column of that name exists yet. Columns removed from the table stay in the grid.
                if (e.Action == CollectionChangeAction.Add && e.Element is DataColumn column && AutoGenerateColumns && !Columns.Contains(column.ColumnName))
                {
                    Columns.Add(new DataGridViewTextBoxColumn { Name = column.ColumnName, DataPropertyName = column.ColumnName, HeaderText = column.ColumnName });
                }
            }
        }
    }
}
