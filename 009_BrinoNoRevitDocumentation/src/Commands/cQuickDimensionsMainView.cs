/*
 * A Revit ribbon command for the quick-dimensions panel. Execute wraps a new
 * QuickDimensionsAsyncMainView in Core.Core, shares that Core with it through
 * FramingSettingsPathsInjectorCLT, starts the Core and returns the Core's Result.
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
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Documentation.Commands
{
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  class cQuickDimensionsMainView : IExternalCommand
  {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
    {
      var vc = new QuickDimensionsAsyncMainView();
      Core.Core mainViewCoreAutomation = new Core.Core(commandData.Application, vc);
      // Assigned between construction and Start, so the start object holds the Core before
      // Core.Start runs.
      vc.FramingSettingsPathsInjectorCLT = mainViewCoreAutomation;
      mainViewCoreAutomation.Start();
      return mainViewCoreAutomation.Result;
    }
  }
}
