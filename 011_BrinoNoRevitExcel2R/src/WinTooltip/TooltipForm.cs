/*
 * A small Windows Forms window that stays above other windows, keeps out of the taskbar and sizes
 * itself to its single label, whose text InfoText reads and writes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrinoNo.Revit.Excel2R.WinTooltip
{
    /// <summary>
    /// The borderless, always-on-top window of the tooltip; it shows one block of text.
    /// </summary>
    public class TooltipForm : Form
    {
        private readonly Label _label;

        public TooltipForm()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            // With StartPosition set to Manual, this point near the screen's upper left corner is
            // used as given.
            Location = new Point(20, 20);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Text = "Excel2R";
            _label = new Label { AutoSize = true, Padding = new Padding(6), Dock = DockStyle.Fill };
            Controls.Add(_label);
        }

        public string InfoText
        {
            get => _label.Text;
            set => _label.Text = value ?? string.Empty;
        }
    }
}
