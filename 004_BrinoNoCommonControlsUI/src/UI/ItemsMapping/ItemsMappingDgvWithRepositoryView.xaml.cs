using System.Windows;
using System.Windows.Media.Imaging;
using BrinoNo.Common.UI;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.CommonControls.UI.ItemsMapping
{
    public partial class ItemsMappingDgvWithRepositoryView : Window
    {
        private readonly bool _setLocationByMouse;

        public ItemsMappingDgvWithRepositoryView(bool setLocationByMouse, BitmapImage windowIcon)
        {
            _setLocationByMouse = setLocationByMouse;
            InitializeComponent();
            if (windowIcon != null) Icon = windowIcon;
            Loaded += (s, e) =>
            {
                if (_setLocationByMouse) WindowStateSettingsHelper.SetFormLocationByMouse(this);
                (DataContext as ViewModelBase)?.ViewLoaded();
            };
        }

        public void CloseView(bool result)
        {
            DialogResult = result;
            Close();
        }
    }
}
