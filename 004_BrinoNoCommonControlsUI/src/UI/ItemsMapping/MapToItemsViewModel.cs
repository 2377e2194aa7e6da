/*
 * Keeps the rows of a mapping in an observable collection that a list can bind to, together with
 * the row the user has selected and the texts of the three column headers. New rows come from a
 * factory passed in by the caller, so this class never builds a row itself. AddCommand runs the
 * factory and appends its result. RemoveCommand deletes the selected row and can only run while a
 * row is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.CommonControls.UI.ItemsMapping
{
    /// <summary>
    /// The rows of a mapping, with adding and removing rows; the headers name the columns.
    /// </summary>
    public class MapToItemsViewModel<TSource, TMapped> : BindableBase
    {
        private readonly Func<MapToItemViewModel<TSource, TMapped>> _addNewItem;
        private MapToItemViewModel<TSource, TMapped> _selectedItem;

        public MapToItemsViewModel(List<MapToItemViewModel<TSource, TMapped>> items, Func<MapToItemViewModel<TSource, TMapped>> addNewItem,
            string sourceHeader, string mappedHeader, string performHeader)
        {
            // A null list gives an empty collection. A list that is passed in is copied into the
            // ObservableCollection, so later changes to the caller's list are not shown here.
            AvailableItems = new ObservableCollection<MapToItemViewModel<TSource, TMapped>>(items ?? new List<MapToItemViewModel<TSource, TMapped>>());
            _addNewItem = addNewItem;
            SourceHeader = sourceHeader;
            MappedHeader = mappedHeader;
            PerformHeader = performHeader;
            AddCommand = new RelayCommand(o => AddItem());
            // The second delegate is the can-execute check: with no row selected, the command
            // cannot run.
            RemoveCommand = new RelayCommand(o => AvailableItems.Remove(SelectedItem), o => SelectedItem != null);
        }

        public ObservableCollection<MapToItemViewModel<TSource, TMapped>> AvailableItems { get; }

        public string SourceHeader { get; }
        public string MappedHeader { get; }
        public string PerformHeader { get; }

        public MapToItemViewModel<TSource, TMapped> SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public RelayCommand AddCommand { get; }
        public RelayCommand RemoveCommand { get; }

        /// <summary>
        /// Adds the row the factory makes; a factory giving null adds nothing.
        /// </summary>
        public void AddItem()
        {
            // A missing factory, or one that returns null, leaves the collection unchanged.
            MapToItemViewModel<TSource, TMapped> item = _addNewItem?.Invoke();
            if (item != null) AvailableItems.Add(item);
        }
    }
}
