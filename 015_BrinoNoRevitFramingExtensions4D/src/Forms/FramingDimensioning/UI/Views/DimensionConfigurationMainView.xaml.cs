/*
 * Window that shows a DimensionConfigurationMainViewModel and calls its Load once the window has
 * loaded. It ties closing to the view model's Close event. When the view model closes it,
 * CloseView applies the result. When the user closes it, ViewClosing sets the dialog result to
 * false, tells the view model, and clears the data context.
 */
#region Namespaces
using System;
using System.ComponentModel;
using System.Windows;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
#endregion

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views
{
  public partial class DimensionConfigurationMainView : Window
  {

    public DimensionConfigurationMainView(DimensionConfigurationMainViewModel viewModel) :
      this(viewModel, new EmptyViewInitializer())
    {

    }
    
    public DimensionConfigurationMainView(DimensionConfigurationMainViewModel viewModel, 
                                          IViewInitializer viewInitializer)
    {
      InitializeComponent();

      viewInitializer.InitializeView(this);

      DataContext = viewModel;
      // Load is deferred to the Loaded event, so the view model loads only after the window
      // content is ready.
      Loaded += Load;
      viewModel.Close += CloseView;

      Closing += ViewClosing;
    }


    private void ViewClosing(object sender, CancelEventArgs e)
    {
      Closing -= ViewClosing;
      (DataContext as DimensionConfigurationMainViewModel).Close -= CloseView;
      (DataContext as DimensionConfigurationMainViewModel).CloseView(false);

      DialogResult = false;
      DataContext = null;
    }

    
    private void CloseView(bool result)
    {
      // ViewClosing is removed first, so the Close call below does not report false to the view
      // model.
      Closing -= ViewClosing;
      (DataContext as DimensionConfigurationMainViewModel).Close -= CloseView;

      DialogResult = result;
      this.Close();
    }


    private void Load(Object sender, EventArgs args)
    {
      // The handler unhooks itself, so the view model's Load runs once even if Loaded is raised
      // again.
      Loaded -= Load;
      (DataContext as DimensionConfigurationMainViewModel).Load();
    }
  }
}
