/*
 * Generic parent-and-children tree: a tree holds one root node, and each node keeps its data, a
 * link back to its parent and its child nodes.
 */
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public class ConnectedElementTree<T>
    {
        public ConnectedElementsNode<T> RootNode;
    }

    public class ConnectedElementsNode<T>
    {
        public ConnectedElementsNode<T> Parent;
        public T NodeData;
        /// <summary>
        /// Starts empty, so a leaf node never has a null child list.
        /// </summary>
        public List<ConnectedElementsNode<T>> Childs = new List<ConnectedElementsNode<T>>();
    }
}
