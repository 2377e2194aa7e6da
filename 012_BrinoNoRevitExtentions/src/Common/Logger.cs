using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Common
{
    /// <summary>
    /// Collects the report lines of a tool run and shows them to the user at its end.
    /// </summary>
    public static class Logger
    {
        private static readonly List<string> _lines = new List<string>();
        private static bool _timeStamps;

        public static IReadOnlyList<string> Lines => _lines;

        /// <summary>
        /// Starts a report; append keeps the lines of the one before.
        /// </summary>
        public static void Init(bool timeStamps, bool append, bool reserved)
        {
            _timeStamps = timeStamps;
            if (!append)
                _lines.Clear();
        }

        public static void WriteLine(string line)
        {
            _lines.Add(_timeStamps ? DateTime.Now.ToString("HH:mm:ss ") + line : line);
        }

        /// <summary>
        /// Shows the report in a message box; with onlyWhenNotEmpty an empty report shows nothing.
        /// </summary>
        public static void Show(bool onlyWhenNotEmpty)
        {
            if (_lines.Count == 0 && onlyWhenNotEmpty)
                return;
            MessageBox.Show(string.Join(Environment.NewLine, _lines), Ac.Mui.Localization.GetString("labelReport", "Report"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void Dispose()
        {
            _lines.Clear();
            _timeStamps = false;
        }
    }
}
