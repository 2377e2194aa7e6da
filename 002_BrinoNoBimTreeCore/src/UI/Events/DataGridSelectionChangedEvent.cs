using Prism.Events;

namespace BrinoNo.BimTreeCore.UI.Events
{
    /// <summary>
    /// Published by the properties grid whenever its selected cells change.
    /// </summary>
    public class DataGridSelectionChangedEvent<T> : PubSubEvent<T>
    {
    }
}
