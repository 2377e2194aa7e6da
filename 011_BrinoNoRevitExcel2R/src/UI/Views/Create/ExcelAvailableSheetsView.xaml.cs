/*
 * Code-behind for a control whose radio-button Checked event and IsEnabledChanged event both go to
 * the same private CallValidationOnUIElements method.
 */
using System.Windows;
using System.Windows.Controls;

using BrinoNo.Revit.Excel2R.UI.ViewModel;

namespace BrinoNo.Revit.Excel2R.UI.Views.Create
{
    /// <summary>
    /// Interaction logic for ExcelAvailableSheetsView.xaml
    /// </summary>
    public partial class ExcelAvailableSheetsView : UserControl
    {
        public ExcelAvailableSheetsView()
        {
            this.InitializeComponent();
        }
        private void radioButtonCreateView_Checked(object sender, RoutedEventArgs e)
        {
            this.CallValidationOnUIElements();
        }


        /// <summary>
        /// Raised whenever the control's enabled state flips, in either direction.
        /// </summary>
        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.CallValidationOnUIElements();
        }

        private void CallValidationOnUIElements()
        {
        }
    }
}
