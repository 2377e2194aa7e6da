using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementExtentions.StorageClasses;
using Ac.Mui;

namespace BrinoNo.Revit.DynamicLegend
{
    /// <summary>
    /// Chooses the legend columns: the parameters of the listed elements on the left, the chosen
    /// ones (in column order, each with its Total and Hide flags) on the right.
    /// </summary>
    public class SelectElementsFormDL : Form
    {
        public DataGridView dgAvailable;
        public DataGridView dgSelected;
        public List<ParameterInfo> SelectedParameters;

        private readonly Dictionary<string, ParameterInfo> _allParameters;
        private readonly DataTable _selectedTable = new DataTable("Selected");

        public SelectElementsFormDL(Dictionary<string, ParameterInfo> allParameters, Dictionary<string, ParameterInfo> commonParameters,
            List<ParameterInfo> selectedParameters, ref DataTable elementsTable)
        {
            _allParameters = allParameters ?? new Dictionary<string, ParameterInfo>();
            // Copied, so adding or removing rows never touches the caller's list. The
            // ParameterInfo objects are shared, though, and CollectSelectedParameters rewrites
            // their KeyValueList in place.
            SelectedParameters = (selectedParameters ?? new List<ParameterInfo>()).ToList();
            Text = Localization.GetString("bidBrowser_btGeneric");
            Size = new Size(720, 480);

            var available = new DataTable("Available");
            available.Columns.Add("Name");
            available.Columns.Add("Description");
            available.Columns.Add("Common", typeof(bool));
            // Sorted by name; a missing translation falls back to the name itself.
            foreach (KeyValuePair<string, ParameterInfo> pair in _allParameters.OrderBy(p => p.Key))
                available.Rows.Add(pair.Key, Localization.GetString(pair.Value.mlCode ?? pair.Key, pair.Key), commonParameters != null && commonParameters.ContainsKey(pair.Key));

            _selectedTable.Columns.Add("Name");
            _selectedTable.Columns.Add("Total", typeof(bool));
            _selectedTable.Columns.Add("Hide", typeof(bool));
            foreach (ParameterInfo pi in SelectedParameters)
                _selectedTable.Rows.Add(pi.Name, KeyValue.GetItemValueAsBoolean(pi.KeyValueList, "Total"), KeyValue.GetItemValueAsBoolean(pi.KeyValueList, "Hide"));

            dgAvailable = new DataGridView { Name = "dgAvailable", Dock = DockStyle.Left, Width = 330, ReadOnly = true, AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, DataSource = available, BindingContext = new BindingContext() };
            dgSelected = new DataGridView { Name = "dgSelected", Dock = DockStyle.Fill, AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, DataSource = _selectedTable, BindingContext = new BindingContext() };
            var add = new Button { Name = "buttonAdd", Text = ">", Dock = DockStyle.Top };
            var remove = new Button { Name = "buttonRemove", Text = "<", Dock = DockStyle.Top };
            var ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var middle = new System.Windows.Forms.Panel { Dock = DockStyle.Left, Width = 40 };
            // Top-docked controls added later sit higher, so add ends up above remove.
            middle.Controls.Add(remove);
            middle.Controls.Add(add);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            // Flowing right to left, cancel, added first, sits at the far right with OK beside it.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // Docking works back from the last-added control. So buttons take the bottom,
            // dgAvailable the left edge and middle the next strip. dgSelected, added first, fills
            // what is left.
            Controls.Add(dgSelected);
            Controls.Add(middle);
            Controls.Add(dgAvailable);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            add.Click += (s, e) =>
            {
                foreach (DataGridViewRow row in dgAvailable.SelectedRows)
                    AddParameter(row.Cells["Name"].Value as string);
            };
            remove.Click += (s, e) =>
            {
                foreach (DataGridViewRow row in dgSelected.SelectedRows)
                    RemoveParameter(row.Cells["Name"].Value as string);
            };
            FormClosing += (s, e) =>
            {
                // Only OK collects; a cancel leaves SelectedParameters as the copy made above.
                if (DialogResult == DialogResult.OK)
                    CollectSelectedParameters();
            };
            Localization.SetControlsText(this);
        }

        public void AddParameter(string name)
        {
            // Empty names and names already listed are ignored. New rows start with both flags
            // off.
            if (string.IsNullOrEmpty(name) || _selectedTable.Rows.Cast<DataRow>().Any(r => (string)r["Name"] == name))
                return;
            _selectedTable.Rows.Add(name, false, false);
        }

        public void RemoveParameter(string name)
        {
            // Materialized first, since removing rows while enumerating the table would throw.
            foreach (DataRow row in _selectedTable.Rows.Cast<DataRow>().Where(r => (string)r["Name"] == name).ToList())
                _selectedTable.Rows.Remove(row);
        }

        /// <summary>
        /// Turns the right-hand list into SelectedParameters, keeping the flags of each row.
        /// </summary>
        public void CollectSelectedParameters()
        {
            var result = new List<ParameterInfo>();
            foreach (DataRow row in _selectedTable.Rows)
            {
                string name = (string)row["Name"];
                // Reuses the earlier object for the name, then one from the full parameter list,
                // and otherwise a new string parameter.
                ParameterInfo pi = SelectedParameters.FirstOrDefault(p => p.Name == name)
                    ?? (_allParameters.TryGetValue(name, out ParameterInfo found) ? found : new ParameterInfo(name, Autodesk.Revit.DB.StorageType.String));
                List<KeyValue> flags = pi.KeyValueList ?? new List<KeyValue>();
                // The old flags are removed first so that each key appears only once.
                flags.RemoveAll(kv => kv.Key == "Total" || kv.Key == "Hide");
                // An unset cell, such as DBNull, counts as false.
                KeyValue.AddItem(ref flags, "Total", (row["Total"] as bool? ?? false).ToString());
                KeyValue.AddItem(ref flags, "Hide", (row["Hide"] as bool? ?? false).ToString());
                pi.KeyValueList = flags;
                result.Add(pi);
            }
            // The order follows the right-hand rows.
            SelectedParameters = result;
        }
    }
}
