/*
 * Builds a three-column grid in code, one row per parameter; hidden ones are not filtered out. The
 * hidden Name column is what maps rows back to parameters. Values go back into the set only when
 * the dialog closes with OK, matched by name. Cancel leaves the set unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;

namespace BrinoNo.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// A dialog listing the settings of a rule, one row each (a tick for a yes/no setting). OK
    /// writes the values into ParameterSet.
    /// </summary>
    public class FormRuleParameters : Form
    {
        public DataGridView dgData;

        public RuleParameterSet ParameterSet { get; }

        public FormRuleParameters(RuleParameterSet parameterSet, string caption, bool columnHeadersVisible, Icon icon)
        {
            // A null set becomes an empty one, so the grid has no rows and ParameterSet is never
            // null.
            ParameterSet = parameterSet ?? new RuleParameterSet();
            Text = caption;
            if (icon != null)
                Icon = icon;
            Size = new Size(420, 360);
            StartPosition = FormStartPosition.CenterParent;
            dgData = new DataGridView
            {
                Name = "dgData", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, ColumnHeadersVisible = columnHeadersVisible,
            };
            dgData.Columns.Add("Name", "Name");
            dgData.Columns.Add("Caption", "Caption");
            dgData.Columns.Add("Value", "Value");
            dgData.Columns["Name"].Visible = false;
            dgData.Columns["Caption"].ReadOnly = true;
            foreach (RuleParameter parameter in ParameterSet.RuleParameters)
            {
                int index = dgData.Rows.Add(parameter.Name, parameter.Caption, parameter.ValueString);
                DataGridViewRow row = dgData.Rows[index];
                // An unknown ValueType name resolves to string, so such a parameter gets a plain
                // text cell.
                parameter.SetDataType();
                if (parameter.DataType == typeof(bool))
                    row.Cells["Value"] = new DataGridViewCheckBoxCell { Value = bool.TryParse(parameter.ValueString, out bool value) && value };
                row.Cells["Caption"].ToolTipText = parameter.ToolTipDescription;
            }
            // A width of 10 or less, including an unset 0, keeps the grid's default width.
            if (ParameterSet.CaptionWidth > 10)
                dgData.Columns["Caption"].Width = ParameterSet.CaptionWidth;
            Controls.Add(dgData);
            // The bottom button panel is added after the fill-docked grid, so it docks first and
            // the grid fills what remains.
            DialogButtons.Add(this);
            FormClosing += (s, e) =>
            {
                if (DialogResult == DialogResult.OK)
                    ReadValues();
            };
            Ac.Mui.Localization.SetControlsText(this);
        }

        private void ReadValues()
        {
            // Commits a cell still being edited, so the last typed value is read.
            dgData.EndEdit();
            foreach (DataGridViewRow row in dgData.Rows)
            {
                // A row whose name no longer matches a parameter in the set is skipped.
                RuleParameter parameter = ParameterSet.GetRuleParameter(Convert.ToString(row.Cells["Name"].Value));
                if (parameter != null)
                    parameter.ValueString = Convert.ToString(row.Cells["Value"].Value);
            }
        }
    }
}
