/*
 * Code-behind for a view whose constructor only loads its XAML components.
 */
namespace BrinoNo.BimTreeCore.UI.Model;

public partial class NavigationTreeView
{
    public NavigationTreeView()
    {
        InitializeComponent();
    }
}
