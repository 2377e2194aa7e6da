/*
 * Prism events for publishing item changes and for adding or removing view-model errors. Each
 * error is keyed by a property path, and ViewModelError carries that path and an optional message
 * through these events.
 */
using Prism.Events;

namespace BrinoNo.Common.Events
{
    public class ItemChangedEvent<T> : PubSubEvent<T>
    {
    }


    public class ViewModelError
    {
        /// <summary>
        /// ErrorContent stays null with this constructor.
        /// </summary>
        public ViewModelError(string propertyPath)
        {
            PropertyPath = propertyPath;
        }

        public ViewModelError(string propertyPath, string errorContent)
        {
            PropertyPath = propertyPath;
            ErrorContent = errorContent;
        }

        public string PropertyPath { get; set; }
        public string ErrorContent { get; set; }
    }

    public class AddViewModelErrorEvent : PubSubEvent<ViewModelError>
    {
    }

    public class RemoveViewModelErrorEvent : PubSubEvent<ViewModelError>
    {
    }
}
