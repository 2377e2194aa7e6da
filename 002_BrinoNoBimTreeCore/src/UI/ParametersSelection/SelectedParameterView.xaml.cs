/*
 * Code-behind for a WPF user control that only initializes its XAML components.
 */
using System.Windows.Controls;

namespace BrinoNo.BimTreeCore.UI.ParametersSelection;

public partial class SelectedParameterView : UserControl
{
    public SelectedParameterView()
    {
        InitializeComponent();
    }
}
