using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// A form hosting a BidBrowser: a node picked in the browser's tree filters its grid.
    /// </summary>
    public interface IBidBrowserForm
    {
        void SetRowFilter(TreeNode node);
    }
}
