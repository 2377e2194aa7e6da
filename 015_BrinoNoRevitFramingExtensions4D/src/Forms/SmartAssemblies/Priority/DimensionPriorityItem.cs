using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// One kind of dimensioned item in the priority list; the selected one is shown in the preview.
    /// </summary>
    public class DimensionPriorityItem : BindableBase
    {
        private DimensionableItemType _item;
        private bool _isSelected;

        public DimensionableItemType Item { get => _item; set => SetProperty(ref _item, value); }

        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
    }
}
