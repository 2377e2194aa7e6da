using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The window of the element browser whose listed elements other tools take over.
    /// </summary>
    public class MODIFY2_TEST : Form
    {
        public ElementBrowser elementBrowser = new ElementBrowser { Dock = DockStyle.Fill };

        public MODIFY2_TEST()
        {
            Controls.Add(elementBrowser);
        }
    }
}
