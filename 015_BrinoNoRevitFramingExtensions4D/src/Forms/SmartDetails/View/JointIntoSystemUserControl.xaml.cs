/*
 * Code-behind for a user control that only loads the layout declared in its XAML.
 */
namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Interaction logic for JointIntoSystemUserControl.xaml
    /// </summary>
    public partial class JointIntoSystemUserControl : System.Windows.Controls.UserControl
    {
        public JointIntoSystemUserControl()
        {
            this.InitializeComponent();
        }
    }
}
