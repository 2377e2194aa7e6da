/*
 * Code-behind for a view whose constructor only loads its XAML components.
 */
namespace BrinoNo.BimTreeCore.UI.Grouping;

public partial class SimpleSelectItemsView
{
    public SimpleSelectItemsView()
    {
        InitializeComponent();
    }
}
