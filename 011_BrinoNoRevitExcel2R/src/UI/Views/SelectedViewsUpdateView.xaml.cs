/*
 * Code-behind of a WPF dialog bound to a SelectedViewsUpdateViewModel. The model fills the window
 * through the DataContext, learns from ViewLoaded that the window has loaded, and closes it by
 * raising Close with a result.
 */
using System.Windows;
using System.Windows.Media;

namespace BrinoNo.Revit.Excel2R.UI.Views
{
    public partial class SelectedViewsUpdateView : Window
    {
        /// <summary>
        /// The icon every window of this kind shows; the calling tool may set its own.
        /// </summary>
        public static ImageSource WindowIcon { get; set; }

        private readonly BrinoNo.Revit.Excel2R.UI.ViewModel.SelectedViewsUpdateViewModel _viewModel;

        public SelectedViewsUpdateView(BrinoNo.Revit.Excel2R.UI.ViewModel.SelectedViewsUpdateViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            // WindowIcon is read only here, so setting it after construction leaves this window's
            // icon unchanged.
            if (WindowIcon != null)
            {
                Icon = WindowIcon;
            }
            viewModel.Close += OnViewModelClose;
            Loaded += OnLoaded;
        }

        private void OnViewModelClose(bool result)
        {
            DialogResult = result;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _viewModel.ViewLoaded();
        }
    }
}
