/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace BrinoNo.BimTreeCore.UI.ParametersSelection;

public partial class AddRemoveItemsControlView : UserControl
{
    public AddRemoveItemsControlView() => InitializeComponent();
}
