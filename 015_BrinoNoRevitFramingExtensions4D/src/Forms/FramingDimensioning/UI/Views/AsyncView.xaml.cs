/*
 * User control bound to an AsyncMainViewModel. When a menu item's tooltip opens for a task action
 * that has a long tooltip, it collapses the long part and asks the tooltip to raise its change
 * notice later.
 */
#region Namespaces
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views
{
  public partial class AsyncView : UserControl
  {
    public AsyncView()
    {
      InitializeComponent();
    }


    public AsyncView(AsyncMainViewModel viewModel)
    : this()
    {
      DataContext = viewModel;
    }


    private void WhenToolTipOpens(object sender, RoutedEventArgs e)
    {
      // Both the sender and its data context are type-checked, so any other sender is ignored.
      if (sender is MenuItem menuItem &&
          menuItem.DataContext is TaskAction taskAction &&
          taskAction.CustomTooltip.HasLongTooltip())
      {
        taskAction.CustomTooltip.LongTooltipVisibility = "Collapsed";
        taskAction.CustomTooltip.DelayedOnPropertyChanged();
      }
    }
  }
}
