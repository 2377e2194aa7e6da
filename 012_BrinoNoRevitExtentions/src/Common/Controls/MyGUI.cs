using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Window placement helpers.
    /// </summary>
    public static class MyGUI
    {
        /// <summary>
        /// Opens the form with its top left corner at the mouse pointer, moved back inside the
        /// working area of the screen the pointer is on.
        /// </summary>
        public static void SetFormLocationByMouse(this Form form)
        {
            Point mouse = Cursor.Position;
            Rectangle area = Screen.FromPoint(mouse).WorkingArea;
            int left = Math.Max(area.Left, Math.Min(mouse.X, area.Right - form.Width));
            int top = Math.Max(area.Top, Math.Min(mouse.Y, area.Bottom - form.Height));
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(left, top);
        }
    }
}
