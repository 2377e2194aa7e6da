using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// Settings dialog of grid sorting: which groups are renumbered, from which start mark, and
    /// whether diagonal and arc grids join a group. OK writes the choice back into the settings.
    /// </summary>
    public class FormSortGrids : Form
    {
        public const string XmlFileName = "SortGridsSettings.xml";

        private readonly SortGridsXmlObject _settings;
        private readonly DataTable _table = new DataTable("SortGrids");
        private readonly DataGridView _grid = new DataGridView();
        private readonly CheckBox _automatic = new CheckBox();

        public FormSortGrids(SortGridsXmlObject settings)
        {
            _settings = settings;
            Text = Localization.GetString("menuItemSortGrids", "Sort Grids");
            Width = 520;
            Height = 300;
            StartPosition = FormStartPosition.CenterScreen;

            _table.Columns.Add("Use", typeof(bool));
            _table.Columns.Add("Code", typeof(string));
            _table.Columns.Add("StartMark", typeof(string));
            _table.Columns.Add("Diagonal", typeof(bool));
            _table.Columns.Add("Arc", typeof(bool));
            var selected = settings.GetSelectedSettings();
            foreach (SortGridsSettings item in settings.settings)
                _table.Rows.Add(selected.Contains(item.configurationCode), item.configurationCode, item.startMarkValue, item.showDiagonal, item.showArc);

            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.DataSource = _table;

            _automatic.Text = Localization.GetString("labelAutomaticallySortGrids", "Sort grids automatically");
            _automatic.Checked = settings.automaticallySortGrids;
            _automatic.Dock = DockStyle.Bottom;

            var ok = new Button { Text = Localization.GetString("buttonOK", "OK"), DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(_grid);
            Controls.Add(_automatic);
            Controls.Add(buttons);
            // The settings are written back only when the dialog closes with OK. Cancel or the
            // close box leaves the settings object unchanged.
            FormClosing += (s, e) => { if (DialogResult == DialogResult.OK) CollectSettings(); };
        }

        private void CollectSettings()
        {
            // Commits a cell that is still being edited; without this its value would not yet be
            // in the table.
            _grid.EndEdit();
            foreach (DataRow row in _table.Rows)
            {
                // Rows were built from the same settings list, so each code is found. A code that
                // is missing throws KeyNotFoundException.
                SortGridsSettings item = _settings.settings[row["Code"].ToString()];
                // A blank start mark keeps the previous value instead of clearing it.
                item.startMarkValue = string.IsNullOrWhiteSpace(row["StartMark"].ToString()) ? item.startMarkValue : row["StartMark"].ToString().Trim();
                item.showDiagonal = (bool)row["Diagonal"];
                item.showArc = (bool)row["Arc"];
            }
            // Only ticked rows are saved, as a comma separated list in table order, e.g. "A,C".
            _settings.previouslySelectedSettings = string.Join(",", _table.Rows.Cast<DataRow>().Where(r => (bool)r["Use"]).Select(r => r["Code"].ToString()));
            _settings.automaticallySortGrids = _automatic.Checked;
        }
    }
}
