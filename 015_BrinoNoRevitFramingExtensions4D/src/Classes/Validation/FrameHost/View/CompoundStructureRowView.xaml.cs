/*
 * Code-behind of the compound structure row in the frame host validation report; it only loads its
 * XAML.
 */
using System.Windows.Controls;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public partial class CompoundStructureRowView : UserControl
    {
        public CompoundStructureRowView()
        {
            InitializeComponent();
        }
    }
}
