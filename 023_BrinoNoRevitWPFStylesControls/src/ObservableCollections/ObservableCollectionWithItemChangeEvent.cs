/*
 * Extends ObservableCollection so that a single ItemPropertyChanged event relays every
 * PropertyChanged raised by any contained item that implements INotifyPropertyChanged. Items are
 * subscribed as they enter, through the constructor or OnCollectionChanged, and unsubscribed as
 * they leave, through OnCollectionChanged or ClearItems.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace BrinoNo.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// ObservableCollection that also reports property changes of the items it holds, with the
    /// item as sender.
    /// </summary>
    public class ObservableCollectionWithItemChangeEvent<T> : ObservableCollection<T>
    {
        public event PropertyChangedEventHandler ItemPropertyChanged;

        public ObservableCollectionWithItemChangeEvent()
        {
        }

        public ObservableCollectionWithItemChangeEvent(IEnumerable<T> collection) : base(collection)
        {
            // The base constructor copies the items without raising CollectionChanged, so they
            // have to be subscribed here.
            foreach (var item in this)
            {
                Subscribe(item);
            }
        }

        /// <summary>
        /// Replace and Move carry both OldItems and NewItems, so the old items are unsubscribed
        /// first and the new ones are then subscribed.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    Unsubscribe(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    Subscribe(item);
                }
            }
            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Clearing raises a Reset whose args carry no OldItems, so the items are unsubscribed here
        /// before the base class empties the list.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                Unsubscribe(item);
            }
            base.ClearItems();
        }

        private void Subscribe(object item)
        {
            if (item is INotifyPropertyChanged notifier)
            {
                // Removing the handler before adding it keeps one subscription per item, so an
                // item added twice still relays each change once.
                notifier.PropertyChanged -= Item_PropertyChanged;
                notifier.PropertyChanged += Item_PropertyChanged;
            }
        }

        private void Unsubscribe(object item)
        {
            if (item is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged -= Item_PropertyChanged;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }
    }
}
