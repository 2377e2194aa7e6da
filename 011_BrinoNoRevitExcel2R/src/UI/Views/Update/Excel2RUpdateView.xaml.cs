using System.Windows;
using System.Windows.Media;

namespace BrinoNo.Revit.Excel2R.UI.Views.Update
{
    public partial class Excel2RUpdateView : Window
    {
        /// <summary>
        /// The icon every window of this kind shows; the calling tool may set its own.
        /// </summary>
        public static ImageSource WindowIcon { get; set; }

        private readonly BrinoNo.Revit.Excel2R.UI.ViewModel.Update.Excel2RUpdateViewModel _viewModel;

        public Excel2RUpdateView(BrinoNo.Revit.Excel2R.UI.ViewModel.Update.Excel2RUpdateViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            if (WindowIcon != null)
            {
                Icon = WindowIcon;
            }
            viewModel.Close += OnViewModelClose;
            Loaded += OnLoaded;
            Closing += OnClosing;
        }

        private void OnViewModelClose(bool result)
        {
            DialogResult = result;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _viewModel.ViewLoaded();
        }

        /// <summary>
        /// Closing the window keeps what was already updated or deleted.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == null)
            {
                DialogResult = _viewModel.AnyChangeToRevit;
            }
        }
    }
}
