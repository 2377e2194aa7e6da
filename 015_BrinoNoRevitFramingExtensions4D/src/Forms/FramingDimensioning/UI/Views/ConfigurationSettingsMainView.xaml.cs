/*
 * Window that shows a ConfigurationSettingsMainViewModel and ties its closing to the view model's
 * Close event. The view model closes the window with a result through CloseView. If the user
 * closes the window directly, ViewClosing reports false to the view model instead. Each path
 * unhooks both handlers first, so a close is handled once.
 */
#region Namespaces
using System.Windows;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using System.ComponentModel;
using System.Drawing;
using BrinoNo.Utilities;
#endregion

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views
{
  public partial class ConfigurationSettingsMainView : Window
  {

    public ConfigurationSettingsMainView(ConfigurationSettingsMainViewModel viewModel) :
      this(viewModel, new EmptyViewInitializer())
    {

    }

    /// <summary>
    /// Shared by every instance. If it is set before construction, it is converted into the
    /// window's icon.
    /// </summary>
    public static Bitmap WindowIcon { get; set; }

    public ConfigurationSettingsMainView(ConfigurationSettingsMainViewModel viewModel,
                                         IViewInitializer viewInitializer)
    {
      InitializeComponent();

      viewInitializer.InitializeView(this);

      DataContext = viewModel;
      viewModel.Close += CloseView;

      Closing += ViewClosing;

      if (WindowIcon != null)
      { Icon = ImageUtils.BitmapToImageSource(WindowIcon); }
    }


    private void ViewClosing(object sender, CancelEventArgs e)
    {
      // Close is unhooked before the view model's CloseView is called, so a Close raised from that
      // call cannot reach this window's CloseView.
      Closing -= ViewClosing;
      (DataContext as ConfigurationSettingsMainViewModel).Close -= CloseView;
      (DataContext as ConfigurationSettingsMainViewModel).CloseView(false);

      DialogResult = false;
      DataContext = null;
    }


    private void CloseView(bool result)
    {
      // ViewClosing is removed first, so the Close call below does not run it and overwrite the
      // result with false.
      Closing -= ViewClosing;
      (DataContext as ConfigurationSettingsMainViewModel).Close -= CloseView;

      DialogResult = result;
      this.Close();
    }
  }
}
