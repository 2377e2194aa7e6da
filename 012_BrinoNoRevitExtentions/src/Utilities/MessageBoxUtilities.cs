using System;
using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Shows a message to the user as one dialog line on the console, the way the host reports
    /// dialogs, and returns at once: nothing waits for a click.
    /// </summary>
    public static class MessageBoxUtilities
    {
        public static string Caption = "BrinoNo";

        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon, bool silent = false, bool topmost = false)
        {
            WriteDialog(message, icon);
            return DialogResult.OK;
        }

        public static DialogResult ShowText(string text, MessageBoxIcon icon)
        {
            WriteDialog(text, icon);
            return DialogResult.OK;
        }

        private static void WriteDialog(string message, MessageBoxIcon icon)
        {
            Console.WriteLine("Dialog [" + Caption + "] " + IconName(icon) + ": " + (message ?? string.Empty));
        }

        private static string IconName(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Exclamation:
                    return "Warning";
                case MessageBoxIcon.Asterisk:
                    return "Information";
                case MessageBoxIcon.Hand:
                    return "Error";
                case MessageBoxIcon.Question:
                    return "Question";
                default:
                    return "Message";
            }
        }
    }
}
