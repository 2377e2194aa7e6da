/*
 * Finds a tree node's direct children by exact, case-sensitive text; ContainsChild just reports
 * whether GetChildren found any.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrinoNo.Revit.Extentions.VB
{
    public static class TreeNodeExtensions
    {
        public static bool ContainsChild(ref TreeNode treeNode, string text)
        {
            return GetChildren(ref treeNode, text).Any();
        }

        /// <summary>
        /// The direct children whose text is the given one.
        /// </summary>
        public static IEnumerable<TreeNode> GetChildren(ref TreeNode treeNode, string text)
        {
            // ToList takes a snapshot, so the result stays unchanged if Nodes is edited later.
            return treeNode.Nodes.Cast<TreeNode>().Where(n => n.Text == text).ToList();
        }
    }
}
