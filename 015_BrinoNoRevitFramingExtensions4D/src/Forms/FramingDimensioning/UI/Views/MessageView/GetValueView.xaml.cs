/*
 * Dialog window for any closable view model. When the view model raises Close, the window sets its
 * dialog result to the given value and closes. A static icon, if set, applies to every new
 * instance.
 */
#region Namespaces
using System.Windows;
using System.Windows.Media.Imaging;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Interfaces;

#endregion

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views.MessageView
{
  public partial class GetValueView : Window
  {

    public GetValueView(IClosableViewModel viewModel) : 
      this(viewModel, new EmptyViewInitializer())
    { }

    public static BitmapImage WindowIcon { get; set; }

    public GetValueView(IClosableViewModel viewModel, IViewInitializer viewInitializer)
    {
      InitializeComponent();

      viewInitializer.InitializeView(this);

      DataContext = viewModel;
      viewModel.Close += CloseView;

      if (WindowIcon != null) { Icon = WindowIcon; }
    }


    /// <summary>
    /// Setting DialogResult only works when the window was shown with ShowDialog; otherwise WPF
    /// throws.
    /// </summary>
    private void CloseView(bool value)
    {
      DialogResult = value;
      Close();
    }
  }
}
