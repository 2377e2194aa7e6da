/*
 * A dialog window with OK and Cancel handlers: OK returns a true dialog result, and Cancel closes
 * it without setting one.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Interaction logic for ThreeFilterWindow.xaml
    /// </summary>
    public partial class ThreeFilterWindow : System.Windows.Window
    {
        public ThreeFilterWindow()
        {
            this.InitializeComponent();
        }

        private void OkClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Assigning DialogResult works only for a window opened via ShowDialog, and that call
            // then returns true.
            DialogResult = new bool?(true);
            Close();
        }

        private void CancelClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closing without a result makes ShowDialog return false.
            Close();
        }
    }
}
