using System.Collections.Generic;
using BrinoNo.Common.Model;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// One item chosen out of a list; OK is possible once an item is chosen.
    /// </summary>
    public class SelectItemViewModel<T> : ViewModelBase
    {
        private DisplayModel<T> _selectedItem;

        public SelectItemViewModel(List<DisplayModel<T>> items)
        {
            Items = items ?? new List<DisplayModel<T>>();
            OkCommand = new RelayCommand(o => CloseView(true), o => SelectedItem != null);
            CancelCommand = new RelayCommand(o => CloseView(false));
        }

        public List<DisplayModel<T>> Items { get; }

        public DisplayModel<T> SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public RelayCommand OkCommand { get; }

        public RelayCommand CancelCommand { get; }
    }
}
