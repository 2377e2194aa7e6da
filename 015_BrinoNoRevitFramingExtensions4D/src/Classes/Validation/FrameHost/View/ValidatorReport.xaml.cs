/*
 * Code-behind for a WPF report window: the constructor loads the XAML-defined content, and the
 * button handler closes the window without setting DialogResult, so a ShowDialog caller receives
 * false.
 */
using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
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
        

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
