// Part of the stand-in for Revit's host program: while the host runs add-in code, a modal dialog that
// nobody answers (a message box, a form) is printed and closed, as the TaskDialog stand-in prints its
// dialogs, so a run never waits for a click.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RevitHost
{
    internal static class UnansweredDialogs
    {
        public static T Run<T>(Func<T> action)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) => CloseOpenDialog();
            try
            {
                timer.Start();
            }
            catch (Exception)
            {
                // Without a display WinForms cannot start, and no dialog can open either.
                GC.SuppressFinalize(timer);
                return action();
            }
            try
            {
                return action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        private static void CloseOpenDialog()
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
            if (form == null) return;
            Console.WriteLine("Dialog [{0}] {1}", form.Text, Describe(form));
            form.DialogResult = DialogResult.Cancel;
            form.Close();
        }

        /// <summary>
        /// Mono's message box draws its text itself: the text and the kind of alert are read from its
        /// fields. Other dialogs are named by their class.
        /// </summary>
        private static string Describe(Form form)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            string text = form.GetType().GetField("msgbox_text", flags)?.GetValue(form) as string;
            if (text == null) return form.GetType().Name;
            object alert = form.GetType().GetField("alert_type", flags)?.GetValue(form);
            return (alert != null ? alert + ": " : "") + text;
        }
    }
}
