using Prism.Events;

namespace BrinoNo.BimTreeCore.UI.Events
{
    /// <summary>
    /// Published by a tree node when it is expanded or collapsed; the payload is the node.
    /// </summary>
    public class TreeNodeExpandedEvent<T> : PubSubEvent<T>
    {
    }
}
