using System.Windows.Forms;
using BrinoNo.Revit.Extentions.Common.Controls;

namespace BrinoNo.Revit.Extentions.BIDGUI.Forms
{
    /// <summary>
    /// The window of the element data browser whose listed elements other tools take over.
    /// </summary>
    public class FormBidData : Form
    {
        public BidBrowser bidData = new BidBrowser { Dock = DockStyle.Fill };

        public FormBidData()
        {
            Controls.Add(bidData);
        }
    }
}
