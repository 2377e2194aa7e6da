/*
 * Shows an error message to the user in a modal Windows Forms box with only an OK button.
 */
using System.Windows.Forms;

namespace BrinoNo.Revit.FramingDimensioning.Common.Messaging
{
    public class DefaultMessenger
    {
        public void ShowError(string message, string caption)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
