/*
 * Code-behind for a WPF settings dialog: the OK handler sets DialogResult to true, so a ShowDialog
 * caller can tell the user confirmed.
 */
using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// Логика взаимодействия для ValidatorSettings.xaml
    /// </summary>
    public partial class ValidatorSettings : Window
    {
        public ValidatorSettings()
        {
            InitializeComponent();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void ValidatorSettings_OnLoaded(object sender, RoutedEventArgs e)
        {
            ResizeMode = ResizeMode.CanResizeWithGrip;
            // Resizing becomes manual only after load, so the window opens at the size measured
            // from its content but then keeps whatever size the user drags with the grip.
            SizeToContent = SizeToContent.Manual;
        }
    }
}
