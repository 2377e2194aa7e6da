/*
 * User control that loads its XAML and makes the OrderedMeasureDetails element both a drag source
 * and a drop target, so its items can be dragged and dropped.
 */
#region Namespaces
using GongSolutions.Wpf.DragDrop;
using System.Windows.Controls;
#endregion

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views
{
  public partial class MeasureRuleDetailsView : UserControl
  {
    public MeasureRuleDetailsView()
    {
      InitializeComponent();

      DragDrop.SetIsDragSource(OrderedMeasureDetails, true);
      DragDrop.SetIsDropTarget(OrderedMeasureDetails, true);
    }
  }
}
