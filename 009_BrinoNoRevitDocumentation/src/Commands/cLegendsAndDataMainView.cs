/*
 * A Revit ribbon command that toggles the legends-and-data panel: one click opens it, and a click
 * while it is open closes it. Execute hands a new LegendsAndDataAsyncMainView to Core.Core, gives
 * it that same Core as its FramingSettingsPathsInjector, and returns the Result the Core holds
 * after Start. A static close delegate carries the open view from one command run to the next.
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
  class cLegendsAndDataMainView : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var vc = new LegendsAndDataAsyncMainView();
      Core.Core mainViewCoreAutomation = new Core.Core(commandData.Application, vc);
      // Set before Start so that the view model built inside Start receives the Core rather than
      // null.
      vc.FramingSettingsPathsInjectorCLT = mainViewCoreAutomation;
      mainViewCoreAutomation.Start();
      return mainViewCoreAutomation.Result;
    }
  }
  class LegendsAndDataAsyncMainView : ICommandStart
  {
    /// <summary>
    /// Static, so it outlives each command object. It holds Close of the last opened view and is
    /// set to null after one call.
    /// </summary>
    static Action _viewClose;
    public FramingSettingsPathsInjector FramingSettingsPathsInjectorCLT = null;
    public Result Start(UIApplication uiApp)
    {
      BitmapImage docIcon = ImageUtils.ToBitmapImage(Resources.docx16);
      // While the view model is live, the command closes the previous view if one is recorded and
      // returns Failed instead of opening a new view.
      if (LegendsAndDataViewModel.Disposed)
      {
        IMovableMenuViewMainVM mainViewViewModel = new LegendsAndDataViewModel(uiApp, FramingSettingsPathsInjectorCLT);
        OpenAsyncCollapsableSubView subView = new OpenAsyncCollapsableSubView((uiApp), false, docIcon, mainViewViewModel);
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
