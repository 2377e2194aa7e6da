/*
 * Code-behind for a modal WPF report dialog whose OK and Cancel handlers set DialogResult to true
 * or false respectively before closing, letting the ShowDialog caller tell which button was
 * pressed.
 */
using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate.View
{
    /// <summary>
    /// Логика взаимодействия для ValidatorReport.xaml
    /// </summary>
    public partial class ValidatorReport : Window
    {
        public ValidatorReport()
        {
            InitializeComponent();
        }

        private void ButtonOK_OnClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
