// Stand-in for the maker's Ac.Gui.Forms.Utils.TextRendering: draws the texts of a form's buttons and labels with GDI.
using System.Windows.Forms;

namespace Ac.Gui.Forms.Utils
{
    public static class TextRendering
    {
        public static void Set(Control control)
        {
            if (control is ButtonBase button) button.UseCompatibleTextRendering = false;
            if (control is Label label) label.UseCompatibleTextRendering = false;
            foreach (Control child in control.Controls) Set(child);
        }
    }
}
