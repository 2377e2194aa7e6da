using System.Collections.Generic;
using BrinoNo.Common.Model;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.CommonControls.UI.ItemsMapping
{
    /// <summary>
    /// One row of a mapping: a source item, the item it is mapped to out of the source's options,
    /// and whether the row is performed.
    /// </summary>
    public class MapToItemViewModel<TSource, TMapped> : BindableBase
    {
        private readonly Dictionary<string, List<DisplayModel<TMapped>>> _mappedOptions;
        private DisplayModel<TSource> _sourceItem;
        private DisplayModel<TMapped> _mappedToItem;
        private bool _perform = true;

        public MapToItemViewModel(Dictionary<string, List<DisplayModel<TMapped>>> mappedOptions, List<DisplayModel<TSource>> sourceItems,
            DisplayModel<TSource> sourceItem, DisplayModel<TMapped> mappedToItem)
        {
            _mappedOptions = mappedOptions;
            AvailableSourceItems = sourceItems;
            _sourceItem = sourceItem;
            _mappedToItem = mappedToItem;
        }

        public List<DisplayModel<TSource>> AvailableSourceItems { get; }

        /// <summary>
        /// The options of the chosen source item; none until one is chosen.
        /// </summary>
        public List<DisplayModel<TMapped>> AvailableMappedItems =>
            _sourceItem != null && _mappedOptions != null && _mappedOptions.TryGetValue(_sourceItem.Id, out var options) ? options : new List<DisplayModel<TMapped>>();

        public DisplayModel<TSource> SourceItem
        {
            get => _sourceItem;
            set
            {
                if (SetProperty(ref _sourceItem, value))
                {
                    MappedToItem = AvailableMappedItems.Count > 0 ? AvailableMappedItems[0] : null;
                    OnPropertyChanged(nameof(AvailableMappedItems));
                }
            }
        }

        public DisplayModel<TMapped> MappedToItem
        {
            get => _mappedToItem;
            set => SetProperty(ref _mappedToItem, value);
        }

        public bool Perform
        {
            get => _perform;
            set => SetProperty(ref _perform, value);
        }
    }
}
