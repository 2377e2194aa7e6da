using Prism.Events;

namespace BrinoNo.BimCore.Events
{
    /// <summary>
    /// Published when a selection changes; the payload is the new selection state or the selected
    /// item.
    /// </summary>
    public class SelectionChangedEvent<T> : PubSubEvent<T>
    {
    }
}
