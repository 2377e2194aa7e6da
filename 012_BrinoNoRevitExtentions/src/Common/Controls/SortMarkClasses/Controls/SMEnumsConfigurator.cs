/*
 * Shows each enumerated value as a grid row. Edits to the Mark column go straight into the
 * SMEnumValue kept in the row's Tag, so the enums object changes in place with no separate save
 * step. Setting Params or Enums rebuilds all rows; Params only supplies display names. Subclasses
 * choose which enums appear by overriding Shows.
 */
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
    /// <summary>
    /// Edits the marks of the enumerated parameters of a configuration: one row per value, the
    /// mark column editable (read-only for non-compact numbering). The wall-function marks are
    /// left to SMWallEnumsConfigurator.
    /// </summary>
    public class SMEnumsConfigurator : UserControl
    {
        public DataGridView dataGridViewEnums;
        private SMEnums _enums;
        private SMParameters _params = new SMParameters();
        private bool _nonCompactNumbering;

        public SMEnumsConfigurator()
        {
            dataGridViewEnums = new DataGridView
            {
                Name = "dataGridViewEnums", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.CellSelect
            };
            // Parameter and Value are read-only, so only Mark is edited.
            dataGridViewEnums.Columns.Add(new DataGridViewTextBoxColumn { Name = "Parameter", HeaderText = Localization.GetString("globalCaptionParameter", "Parameter"), ReadOnly = true });
            dataGridViewEnums.Columns.Add(new DataGridViewTextBoxColumn { Name = "Value", HeaderText = Localization.GetString("globalCaptionValue", "Value"), ReadOnly = true });
            dataGridViewEnums.Columns.Add(new DataGridViewTextBoxColumn { Name = "Mark", HeaderText = Localization.GetString("globalCaptionMark", "Mark") });
            dataGridViewEnums.CellValueChanged += DataGridViewEnums_CellValueChanged;
            Controls.Add(dataGridViewEnums);
            Name = "SMEnumsConfigurator";
        }

        public SMParameters Params
        {
            get => _params;
            set
            {
                // A null list becomes an empty one so FillRows can search it.
                _params = value ?? new SMParameters();
                FillRows();
            }
        }

        public SMEnums Enums
        {
            get => _enums;
            set
            {
                _enums = value;
                FillRows();
            }
        }

        public bool NonCompactNumbering
        {
            get => _nonCompactNumbering;
            set
            {
                _nonCompactNumbering = value;
                // Only switches the column's editability; the rows are not rebuilt.
                dataGridViewEnums.Columns["Mark"].ReadOnly = value;
            }
        }

        /// <summary>
        /// By default every enum except wall-function enums is shown.
        /// </summary>
        protected virtual bool Shows(SMEnum smEnum)
        {
            return !(smEnum is SMEnumWallFunction);
        }

        private void FillRows()
        {
            dataGridViewEnums.Rows.Clear();
            if (_enums == null)
                return;
            foreach (SMEnum smEnum in _enums.Values.Where(Shows))
            {
                // The enum's ParameterName is matched against InternalName to show the display
                // name; unmatched names appear as stored.
                string parameterName = _params.FirstOrDefault(p => p.InternalName == smEnum.ParameterName)?.DisplayName ?? smEnum.ParameterName;
                foreach (SMEnumValue value in smEnum.Values)
                {
                    int index = dataGridViewEnums.Rows.Add(parameterName, value.Name, value.Mark);
                    dataGridViewEnums.Rows[index].Tag = value;
                }
            }
        }

        private void DataGridViewEnums_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores header cells (row -1) and every column but Mark.
            if (e.RowIndex < 0 || dataGridViewEnums.Columns[e.ColumnIndex].Name != "Mark")
                return;
            // A cleared cell stores an empty mark rather than null.
            if (dataGridViewEnums.Rows[e.RowIndex].Tag is SMEnumValue value)
                value.Mark = dataGridViewEnums.Rows[e.RowIndex].Cells[e.ColumnIndex].Value?.ToString() ?? string.Empty;
        }
    }
}
