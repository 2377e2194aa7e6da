/*
 * A Revit ribbon command that opens the sheets panel, or closes the last one opened when
 * SheetsViewModel is not disposed. Execute routes through Core.Core, which is also handed to the
 * start object as its FramingSettingsPathsInjector, and returns the Core's Result. Unlike the
 * other panels, the sheets view model is built without the UIApplication and is told which subview
 * shows it.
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
  class cSheetsMainView : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var vc = new SheetsAsyncMainView();
      Core.Core mainViewCoreAutomation = new Core.Core(commandData.Application, vc);
      // Needed before Start, because SheetsViewModel is constructed from this field.
      vc.FramingSettingsPathsInjectorCLT = mainViewCoreAutomation;
      mainViewCoreAutomation.Start();
      return mainViewCoreAutomation.Result;
    }
  }
  class SheetsAsyncMainView : ICommandStart
  {
    static Action _viewClose;
    public FramingSettingsPathsInjector FramingSettingsPathsInjectorCLT = null;
    public Result Start(UIApplication uiApp)
    {
      BitmapImage docIcon = ImageUtils.ToBitmapImage(Resources.docx16);
      // The button acts as a toggle. Unless the view model reports Disposed, the command closes
      // the last opened view instead of opening a new one, and it returns Failed in that case.
      if (SheetsViewModel.Disposed)
      {
        IMovableMenuViewMainVM mainViewViewModel = new SheetsViewModel(FramingSettingsPathsInjectorCLT);
        OpenAsyncCollapsableSubView subView = new OpenAsyncCollapsableSubView((uiApp), false, docIcon, mainViewViewModel);
        _viewClose = new Action(subView.Close);
        ((SheetsViewModel)mainViewViewModel).MyOpenAsyncView = subView;
        // When Start runs, the view model already holds its subview through MyOpenAsyncView. The
        // cast above holds because the object was just created as a SheetsViewModel.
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
