using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// A form that opens the product help on F1.
    /// </summary>
    public interface IF1Help
    {
        void OpenHelp(object sender, HelpEventArgs hlpevent);
    }
}
