/*
 * Code-behind for a WPF user control whose content is declared entirely in its XAML markup.
 */
using System.Windows.Controls;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    /// <summary>
    /// Interaction logic for FrameHostValidation.xaml
    /// </summary>
    public partial class FrameHostValidation : UserControl
    {
        public FrameHostValidation()
        {
            // Generated call that builds the XAML-declared elements; omitting it leaves the
            // control empty.
            InitializeComponent();
        }
    }
}
