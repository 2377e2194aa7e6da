/*
 * Code-behind of a row in the pre-frame validation report; it only loads its XAML.
 */
using System.Windows.Controls;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate.View
{
    public partial class ValidationRowView : UserControl
    {
        public ValidationRowView()
        {
            InitializeComponent();
        }
    }
}
