/*
 * Code-behind for a WPF user control; the constructor just loads its XAML.
 */
using System.Windows.Controls;

namespace BrinoNo.BimTreeCore.UI.ParametersSelection;

public partial class OrderItemsControlView : UserControl
{
    public OrderItemsControlView() => InitializeComponent();
}
