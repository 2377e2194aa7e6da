/*
 * A WPF window that applies a shared static icon, can place itself at the mouse cursor when
 * loaded, and then tells a ViewModelBase data context that the view has loaded. CloseView sets the
 * dialog result and closes the window, detaching itself from the view model's Close event. The
 * Closed handler does the same detaching when the window is closed by any other route.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Media;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Base;
using BrinoNo.Common.UI;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.UI.Views
{
    /// <summary>
    /// Логика взаимодействия для SortMarkQrBarcodeMainView.xaml
    /// </summary>
    public partial class SortMarkQrBarcodeMainView : Window
    {
        /// <summary>
        /// Set once by the constructor and read only in the Loaded handler.
        /// </summary>
        private bool _setlocationByMouse;

        public SortMarkQrBarcodeMainView(bool setlocationByMouse)

        {
            _setlocationByMouse = setlocationByMouse;
            InitializeComponent();
            if (WindowIcon != null)
            {
                this.Icon = WindowIcon;
            }
            this.Loaded += this.OptionsMainView_Loaded;
            this.Closed += this.OptionsMainView_Closed;
        }

        private void OptionsMainView_Loaded(object sender, RoutedEventArgs e)
        {
            if (_setlocationByMouse)
            {
                BrinoNo.Common.UI.WindowStateSettingsHelper.SetFormLocationByMouse(this);
            }
            (this.DataContext as BrinoNo.Revit.WPFStyles.Base.ViewModelBase)?.ViewLoaded();
        }

        /// <summary>
        /// Static, so one icon is shared by every instance; the constructor reads it, so it must be
        /// assigned before a window is created.
        /// </summary>
        public static System.Windows.Media.ImageSource WindowIcon;

        public void CloseView(bool b)
        {
            // WPF allows DialogResult only on a window opened with ShowDialog.
            this.DialogResult = b;
            var viewModel = this.DataContext as ViewModelBase;
            if (viewModel != null)
            {
                viewModel.Close -= CloseView;
            }
            // Unhooked first so that the Closed handler does not repeat the detaching already done
            // above.
            this.Closed -= OptionsMainView_Closed;
            this.Close();
        }

        private void OptionsMainView_Closed(object sender, EventArgs e)
        {
            var viewModel = this.DataContext as ViewModelBase;
            if (viewModel != null)
            {
                viewModel.Close -= CloseView;
            }
        }
    }
}
