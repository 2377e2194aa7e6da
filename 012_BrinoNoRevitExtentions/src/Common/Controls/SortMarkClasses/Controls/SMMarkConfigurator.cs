/*
 * Edits a list of SMMarkPart in a grid whose rows match the list one to one. Each row's Tag holds
 * its part, and cell edits write straight into that part. Setting Mark or AllParameters rebuilds
 * all rows through FillRows, which raises a flag so the rebuild does not echo back into the parts.
 * After every change ColorRows regrades the rows and refreshes the preview. The Add, Remove, Up
 * and Down buttons change the list and then rebuild.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
    /// <summary>
    /// Builds the sort mark from parts: each row takes a parameter's value between a prefix and a
    /// suffix, optionally as letters. Parameters the elements are not grouped or numbered by
    /// (not in UsedParameters) are shown grey, since their value may differ within one number.
    /// The parts list (Mark) is changed in place; the preview shows the mark with sample values.
    /// </summary>
    public class SMMarkConfigurator : UserControl
    {
        public DataGridView dataGridViewMark;
        public Label labelParameter;
        public Label labelPreview;
        /// <summary>
        /// Combo column that stores a parameter's FullGuid and shows its caption.
        /// </summary>
        private readonly DataGridViewComboBoxColumn _parameterColumn;
        private List<SMMarkPart> _mark = new List<SMMarkPart>();
        private SMParameters _allParameters = new SMParameters();
        private SMParameters _usedParameters = new SMParameters();
        private SMParameter _parameter;
        /// <summary>
        /// True while FillRows loads rows, so CellValueChanged ignores the values being put in.
        /// </summary>
        private bool _filling;

        public SMMarkConfigurator()
        {
            labelParameter = new Label { Name = "labelParameter", AutoSize = true, Dock = DockStyle.Top };
            labelPreview = new Label { Name = "labelPreview", AutoSize = true, Dock = DockStyle.Bottom };
            dataGridViewMark = new DataGridView
            {
                Name = "dataGridViewMark", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false
            };
            // ValueMember Key and DisplayMember Value match the KeyValuePair items FillRows
            // builds.
            _parameterColumn = new DataGridViewComboBoxColumn { Name = "Parameter", HeaderText = Localization.GetString("globalCaptionParameter", "Parameter"), ValueMember = "Key", DisplayMember = "Value", FillWeight = 200 };
            dataGridViewMark.Columns.Add(new DataGridViewTextBoxColumn { Name = "Prefix", HeaderText = Localization.GetString("globalCaptionPrefix", "Prefix") });
            dataGridViewMark.Columns.Add(_parameterColumn);
            dataGridViewMark.Columns.Add(new DataGridViewTextBoxColumn { Name = "Suffix", HeaderText = Localization.GetString("globalCaptionSuffix", "Suffix") });
            dataGridViewMark.Columns.Add(new DataGridViewCheckBoxColumn { Name = "AsLetters", HeaderText = Localization.GetString("globalCaptionAsLetters", "Letters") });
            dataGridViewMark.Columns.Add(new DataGridViewTextBoxColumn { Name = "StartNr", HeaderText = Localization.GetString("globalCaptionStartNumber", "Start") });
            dataGridViewMark.CellValueChanged += DataGridViewMark_CellValueChanged;
            // Commits as soon as a cell is dirty, so check box and combo changes reach
            // CellValueChanged at once instead of when the cell loses focus.
            dataGridViewMark.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (dataGridViewMark.IsCurrentCellDirty)
                    dataGridViewMark.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            // Grid data errors, such as a value missing from the combo list, are swallowed instead
            // of thrown.
            dataGridViewMark.DataError += (s, e) => e.ThrowException = false;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, AutoSize = true };
            buttons.Controls.Add(NewButton("buttonAdd", Localization.GetString("buttonAdd", "Add"), AddPart));
            buttons.Controls.Add(NewButton("buttonRemove", Localization.GetString("buttonRemove", "Remove"), RemovePart));
            buttons.Controls.Add(NewButton("buttonUp", Localization.GetString("buttonUp", "Up"), () => MovePart(-1)));
            buttons.Controls.Add(NewButton("buttonDown", Localization.GetString("buttonDown", "Down"), () => MovePart(1)));
            Controls.Add(dataGridViewMark);
            Controls.Add(buttons);
            Controls.Add(labelParameter);
            Controls.Add(labelPreview);
            Name = "SMMarkConfigurator";
        }

        public List<SMMarkPart> Mark
        {
            get => _mark;
            set
            {
                _mark = value ?? new List<SMMarkPart>();
                FillRows();
            }
        }

        public SMParameter Parameter
        {
            get => _parameter;
            set
            {
                // Only the label changes; the rows do not depend on this parameter.
                _parameter = value;
                labelParameter.Text = Localization.GetString("labelParameter", "Parameter") + ": " + (value?.InternalDisplayName ?? string.Empty);
            }
        }

        public SMParameters AllParameters
        {
            get => _allParameters;
            set
            {
                _allParameters = value ?? new SMParameters();
                FillRows();
            }
        }

        public SMParameters UsedParameters
        {
            get => _usedParameters;
            set
            {
                _usedParameters = value ?? new SMParameters();
                // Used parameters only affect colors and the preview, so the rows are not rebuilt.
                ColorRows();
            }
        }

        private void FillRows()
        {
            _filling = true;
            // Mark parameters not in AllParameters are added to the choices so each row's stored
            // FullGuid still matches a combo item.
            var choices = new SMParameters(_allParameters);
            choices.AddRangeIfNotContains(_mark.Select(m => m.Parameter).Where(p => p != null));
            _parameterColumn.DataSource = choices.Select(p => new KeyValuePair<string, string>(p.FullGuid, SMParameterCollector.Caption(p))).ToList();
            dataGridViewMark.Rows.Clear();
            foreach (SMMarkPart part in _mark)
            {
                // StartNr is shown as text; the change handler parses it back.
                int index = dataGridViewMark.Rows.Add(part.Prefix, part.Parameter?.FullGuid, part.Suffix, part.AsLetters, part.StartNr.ToString());
                dataGridViewMark.Rows[index].Tag = part;
            }
            _filling = false;
            ColorRows();
        }

        private void ColorRows()
        {
            foreach (DataGridViewRow row in dataGridViewMark.Rows)
            {
                var part = row.Tag as SMMarkPart;
                // A part with no parameter is never greyed.
                bool used = part?.Parameter == null || _usedParameters.Any(p => p.FullGuid == part.Parameter.FullGuid);
                row.DefaultCellStyle.ForeColor = used ? SystemColors.ControlText : SystemColors.GrayText;
            }
            labelPreview.Text = Localization.GetString("labelPreview", "Preview") + ": " + Preview();
        }

        private string Preview()
        {
            // Sample values stand in for real ones: letters show as A, calculated parameters as 1,
            // others as the name in angle brackets. Prefix 'P', a calculated number and suffix '-'
            // give 'P1-'. Parts without a parameter are skipped, as in BuildMark.
            return string.Concat(_mark.Where(p => p?.Parameter != null).Select(p =>
                p.Prefix + (p.AsLetters ? "A" : p.Parameter.Type == SMParameter.ParameterType.Calculated ? "1" : "<" + p.Parameter.DisplayName + ">") + p.Suffix));
        }

        private void DataGridViewMark_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_filling || e.RowIndex < 0 || !(dataGridViewMark.Rows[e.RowIndex].Tag is SMMarkPart part))
                return;
            object value = dataGridViewMark.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            switch (dataGridViewMark.Columns[e.ColumnIndex].Name)
            {
                case "Prefix":
                    part.Prefix = value?.ToString() ?? string.Empty;
                    break;
                case "Suffix":
                    part.Suffix = value?.ToString() ?? string.Empty;
                    break;
                case "AsLetters":
                    // Any value other than true counts as false.
                    part.AsLetters = value is bool b && b;
                    break;
                case "StartNr":
                    // Text that is not a whole number leaves StartNr unchanged, though the cell
                    // keeps the typed text.
                    if (int.TryParse(value?.ToString(), out int start))
                        part.StartNr = start;
                    break;
                case "Parameter":
                    // The chosen FullGuid is looked up in AllParameters only; a choice found only
                    // among the mark's own parameters keeps the current parameter.
                    part.Parameter = _allParameters.Find(value?.ToString()) ?? part.Parameter;
                    break;
            }
            ColorRows();
        }

        private void AddPart()
        {
            // New parts start with the first used parameter, otherwise the first of all; with
            // neither, nothing is added.
            SMParameter parameter = _usedParameters.FirstOrDefault() ?? _allParameters.FirstOrDefault();
            if (parameter == null)
                return;
            _mark.Add(new SMMarkPart(parameter));
            FillRows();
        }

        private void RemovePart()
        {
            if (dataGridViewMark.CurrentRow?.Tag is SMMarkPart part)
            {
                _mark.Remove(part);
                FillRows();
            }
        }

        private void MovePart(int step)
        {
            // The row index equals the list index because FillRows adds one row per part in list
            // order.
            int index = dataGridViewMark.CurrentRow?.Index ?? -1;
            int target = index + step;
            if (index < 0 || target < 0 || target >= _mark.Count)
                return;
            SMMarkPart part = _mark[index];
            _mark.RemoveAt(index);
            _mark.Insert(target, part);
            FillRows();
            // The moved row is selected again after the rebuild, so repeated Up or Down keeps
            // moving the same part.
            dataGridViewMark.CurrentCell = dataGridViewMark.Rows[target].Cells[0];
        }

        private static Button NewButton(string name, string text, System.Action click)
        {
            var button = new Button { Name = name, Text = text, Width = 70 };
            button.Click += (s, e) => click();
            return button;
        }
    }
}
