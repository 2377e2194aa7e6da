using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Shows a message to the user in a message box with an OK button and returns the user's
    /// answer.
    /// </summary>
    public static class MessageBoxUtilities
    {
        public static string Caption = "BrinoNo";

        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon, bool silent = false, bool topmost = false)
        {
            return MessageBox.Show(message ?? string.Empty, Caption, MessageBoxButtons.OK, icon);
        }

        public static DialogResult ShowText(string text, MessageBoxIcon icon)
        {
            return ShowMessage1(text, icon);
        }
    }
}
