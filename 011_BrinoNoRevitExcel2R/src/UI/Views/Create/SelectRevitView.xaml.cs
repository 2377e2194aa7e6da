/*
 * Code-behind that pushes the view-name text box's binding again when a radio button is checked or
 * the control's enabled state changes.
 */
using System.Windows;
using System.Windows.Controls;

using BrinoNo.Revit.Excel2R.UI.ViewModel;

namespace BrinoNo.Revit.Excel2R.UI.Views.Create
{
    /// <summary>
    /// Interaction logic for SelectRevitView.xaml
    /// </summary>
    public partial class SelectRevitView : UserControl
    {
        public SelectRevitView()
        {
            this.InitializeComponent();
        }
        private void radioButtonCreateView_Checked(object sender, RoutedEventArgs e)
        {
            this.CallValidationOnUIElements();
        }


        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.CallValidationOnUIElements();
        }

        private void CallValidationOnUIElements()
        {
            // UpdateSource writes the current Text to the bound property, which reruns its
            // validation. The null checks skip this when the field is not yet set or Text has no
            // binding.
            if (textBoxViewName != null) { textBoxViewName.GetBindingExpression(TextBox.TextProperty)?.UpdateSource(); }
        }
    }
}
