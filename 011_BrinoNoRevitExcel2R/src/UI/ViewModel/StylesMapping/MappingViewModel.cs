/*
 * Pairs a source item of type T with the item it is mapped to, together with the list of
 * candidates offered for that mapping. Each property raises a change notice through SetProperty,
 * so a bound selector can show the candidates and update MappedToItem as the user chooses.
 */
using System.Collections.Generic;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.Excel2R.UI.ViewModel.StylesMapping
{
    public class
        MappingViewModel<T> : BindableBase
    {
        private T _sourceItem;
        private T _mappedToItem;
        private List<T> _availableItems;

        public T SourceItem
        {
            get => _sourceItem;
            set => SetProperty(ref _sourceItem, value);
        }

        public T MappedToItem
        {
            get => _mappedToItem;
            set => SetProperty(ref _mappedToItem, value);
        }

        public List<T> AvailableItems
        {
            get => _availableItems;
            set => SetProperty(ref _availableItems, value);
        }

        public MappingViewModel(
            List<T> availableItems,
            T sourceItem,
            T mappedToItem)
        {
            AvailableItems = availableItems;
            SourceItem = sourceItem;
            MappedToItem = mappedToItem;
        }
    }
}
