/*
 * Code-behind for a user control whose content comes entirely from its paired XAML markup.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Interaction logic for FilterTreeViewUserControl.xaml
    /// </summary>
    public partial class FilterTreeViewUserControl : System.Windows.Controls.UserControl
    {
        public FilterTreeViewUserControl()
        {
            // Builds the element tree declared in the markup; without this call the control
            // renders empty.
            this.InitializeComponent();
        }
    }
}
