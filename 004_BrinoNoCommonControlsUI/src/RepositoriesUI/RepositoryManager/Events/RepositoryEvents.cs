using Prism.Events;

namespace BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    /// <summary>
    /// Published with the item of the newly selected configuration set.
    /// </summary>
    public class RepositoryChangedEvent<T> : PubSubEvent<T>
    {
    }

    /// <summary>
    /// In event mode the owner answers the "invoked" events by publishing these with the edited item.
    /// </summary>
    public class RepositorySaveEvent<T> : PubSubEvent<T>
    {
    }

    public class RepositorySaveAsEvent<T> : PubSubEvent<T>
    {
    }

    public class RepositoryRenameEvent<T> : PubSubEvent<T>
    {
    }

    public class RepositorySaveInvokedEvent : PubSubEvent
    {
    }

    public class RepositorySaveAsInvokedEvent : PubSubEvent
    {
    }

    public class RepositoryRenameInvokedEvent : PubSubEvent
    {
    }
}
