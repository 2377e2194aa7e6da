/*
 * A Revit ribbon command that opens the numbering-and-tags panel, or closes it when it is already
 * open. Execute passes a new NumberingAndTagsAsyncMainView to Core.Core, assigns that Core as the
 * view's FramingSettingsPathsInjector, starts the Core and returns its Result. The start object
 * keeps the view's Close in a static field so that a later run of the command can reach it.
 */
using BrinoNo.Revit.Documentation.Commands;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.Documentation.Properties;
using BrinoNo.Revit.Documentation.UI.ViewModels;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Windows.Media.Imaging;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Documentation.Commands
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  class cNumberingAndTagsMainView : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var vc = new NumberingAndTagsAsyncMainView();
      Core.Core mainViewCoreAutomation = new Core.Core(commandData.Application, vc);
      // This must come before Start, because the view model is built from this field and would
      // otherwise receive null.
      vc.FramingSettingsPathsInjectorCLT = mainViewCoreAutomation;
      mainViewCoreAutomation.Start();
      return mainViewCoreAutomation.Result;
    }
  }
  class NumberingAndTagsAsyncMainView : ICommandStart
  {
    static Action _viewClose;
    public FramingSettingsPathsInjector FramingSettingsPathsInjectorCLT = null;
    public Result Start(UIApplication uiApp)
    {
      BitmapImage docIcon = ImageUtils.ToBitmapImage(Resources.docx16);
      // When the view model reports Disposed, the command opens a new view and remembers how to
      // close it; otherwise it only closes the last recorded view and returns Failed.
      if (NumberingAndTagsViewModel.Disposed)
      {
        IMovableMenuViewMainVM mainViewViewModel = new NumberingAndTagsViewModel(uiApp, FramingSettingsPathsInjectorCLT);
        OpenAsyncCollapsableSubView subView = new OpenAsyncCollapsableSubView((uiApp), false, docIcon, mainViewViewModel);
        // Overwrites any earlier delegate, so the next click can close only the most recently
        // opened view.
        _viewClose = new Action(subView.Close);
        var result = subView.Start(uiApp, mainViewViewModel, true);
        return result;

      }
      else
      {
        if (_viewClose != null)
        {
          _viewClose();
          _viewClose = null;
        }
        return Result.Failed;
      }
    }
  }
}
