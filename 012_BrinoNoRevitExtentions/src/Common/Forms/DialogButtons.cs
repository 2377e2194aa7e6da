using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Common.Forms
{
    /// <summary>
    /// OK and Cancel at the bottom right of a dialog; Enter and Esc press them.
    /// </summary>
    public static class DialogButtons
    {
        public static Button Add(Form form)
        {
            var buttonOK = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOK);
            form.Controls.Add(buttons);
            form.AcceptButton = buttonOK;
            form.CancelButton = buttonCancel;
            return buttonOK;
        }
    }
}
