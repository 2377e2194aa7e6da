using BrinoNo.Revit.WPFStyles.Base;

using System.Windows.Media;

namespace BrinoNo.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// One row of the family-type combo box: a family header (IsEnabled false, ElementId of its
    /// first type, preview Image) or a selectable type (TypeUID).
    /// </summary>
    public class ComboBoxRevitItemModel : BindableBase
    {
        private ImageSource _image;
        private ImageSource _imageSelected;

        public string Name { get; set; }

        public string FamilyName { get; set; }

        public bool IsEnabled { get; set; }

        public string TypeUID { get; set; }

        public int ElementId { get; set; }

        public ImageSource Image { get => _image; set => SetProperty(ref _image, value); }

        public ImageSource ImageSelected { get => _imageSelected; set => SetProperty(ref _imageSelected, value); }

        public override string ToString()
        {
            return Name;
        }
    }
}
