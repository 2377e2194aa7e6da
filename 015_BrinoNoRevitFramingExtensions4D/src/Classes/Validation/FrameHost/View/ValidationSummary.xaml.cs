/*
 * WPF user control code-behind that only loads its XAML-defined summary layout.
 */
using System.Windows.Controls;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// Interaction logic for ValidationSummary.xaml
    /// </summary>
    public partial class ValidationSummary : UserControl
    {
        public ValidationSummary()
        {
            // Must run in the constructor so named XAML elements exist before use.
            InitializeComponent();
        }
    }
}
