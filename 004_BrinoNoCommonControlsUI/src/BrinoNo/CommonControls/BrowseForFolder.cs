using System.IO;
using System.Windows.Forms;

namespace BrinoNo.CommonControls
{
    public class BrowseForFolder
    {
        /// <summary>
        /// Lets the user pick a folder, starting at the given one when it exists. Returns the
        /// picked folder, or the given path when the dialog is cancelled.
        /// </summary>
        public string Browse(string currentPath)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (!string.IsNullOrEmpty(currentPath) && Directory.Exists(currentPath))
                {
                    dialog.SelectedPath = currentPath;
                }
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : currentPath;
            }
        }
    }
}
