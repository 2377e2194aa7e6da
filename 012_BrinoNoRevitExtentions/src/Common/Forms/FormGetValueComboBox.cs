/*
 * Builds the dialog in code as a one-column table: the combo box, the label, the text box, a
 * hidden error label and the buttons. Checking runs in FormClosing and only when the dialog closes
 * with OK. A failed check shows its message and stops the close, so the user can correct the text.
 * Closing by Cancel or the close box skips the check, and ReturnValue stays an empty string. The
 * public controls let the caller fill the choices and change the label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// A small dialog asking for one value (labelValue above a text box) together with a choice
    /// from comboBoxValues. OK is refused while the text does not convert to the value type, or
    /// is blank when ForceTextNotNull is set; ReturnValue holds the text after OK.
    /// </summary>
    public class FormGetValueComboBox : Form
    {
        public ComboBox comboBoxValues;
        public Label labelValue;
        public TextBox textBoxValue;
        private readonly Label _labelError;
        private readonly Button _buttonOK;
        private readonly Button _buttonCancel;
        private readonly Type _valueType;

        public FormGetValueComboBox(string caption, Type valueType)
        {
            // A null type counts as string, which turns off the conversion check.
            _valueType = valueType ?? typeof(string);
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            // GrowAndShrink lets the dialog fit the table and grow when the error label appears.
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, AutoSize = true, Padding = new Padding(6) };
            // DropDownList limits the choice to the listed items; typed text is not accepted.
            comboBoxValues = new ComboBox { Name = "comboBoxValues", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
            labelValue = new Label { Name = "labelValue", AutoSize = true, Text = "Value:" };
            textBoxValue = new TextBox { Name = "textBoxValue", Dock = DockStyle.Fill };
            _labelError = new Label { Name = "labelError", AutoSize = true, ForeColor = Color.Red, Visible = false };
            _buttonOK = new Button { Name = "buttonOK", Text = Ac.Mui.Localization.GetString("buttonOK", "OK"), DialogResult = DialogResult.OK };
            _buttonCancel = new Button { Name = "buttonCancel", Text = Ac.Mui.Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            // RightToLeft flow puts Cancel, added first, at the right edge with OK to its left.
            buttons.Controls.Add(_buttonCancel);
            buttons.Controls.Add(_buttonOK);
            table.Controls.Add(comboBoxValues, 0, 0);
            table.Controls.Add(labelValue, 0, 1);
            table.Controls.Add(textBoxValue, 0, 2);
            table.Controls.Add(_labelError, 0, 3);
            table.Controls.Add(buttons, 0, 4);
            Controls.Add(table);
            // Enter presses OK, which sets DialogResult to OK and closes the dialog, so the check
            // in FormClosing runs.
            AcceptButton = _buttonOK;
            CancelButton = _buttonCancel;
            FormClosing += FormGetValueComboBox_FormClosing;
        }

        public bool ForceTextNotNull { get; set; }

        public string ReturnValue { get; private set; } = string.Empty;

        private void FormGetValueComboBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                return;
            string text = textBoxValue.Text;
            string error = null;
            // The blank test comes first. Without ForceTextNotNull, blank text skips the
            // conversion and is accepted even for a number type.
            if (ForceTextNotNull && string.IsNullOrWhiteSpace(text))
            {
                error = Ac.Mui.Localization.GetString("messageValueCanNotBeEmpty", "Value can not be empty.");
            }
            else if (_valueType != typeof(string) && !string.IsNullOrWhiteSpace(text))
            {
                try
                {
                    // The converted value is thrown away; only whether conversion throws matters.
                    // For example, "12a" with an int type throws and shows the wrong-value
                    // message.
                    TypeDescriptor.GetConverter(_valueType).ConvertFromString(text);
                }
                catch (Exception)
                {
                    error = Ac.Mui.Localization.GetString("messageWrongValue", "Wrong value.");
                }
            }
            if (error != null)
            {
                _labelError.Text = error;
                _labelError.Visible = true;
                e.Cancel = true;
                return;
            }
            // The text is checked untrimmed but returned trimmed, so " 5 " gives "5".
            ReturnValue = text.Trim();
        }
    }
}
