/*
 * Revit command that opens the predefined-dimensions view model in a collapsible asynchronous
 * sub-view. Execute wraps a PredefinedDimensionsAsyncMainView start in Core and gives it that Core
 * as FramingSettingsPathsInjectorCLT. Start passes the injector to the view model, records the
 * sub-view's Close in the static _viewClose and starts the sub-view. If the view model is not
 * disposed, the recorded Close runs instead and Cancelled is returned.
 */
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;
using System;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.Documentation.UI.ViewModels;
using System.Windows;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Documentation.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cPredefinedDimensionsMainView : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            PredefinedDimensionsAsyncMainView predefinedDimensionsInjector = new PredefinedDimensionsAsyncMainView();
            Core.Core core = new Core.Core(commandData.Application, predefinedDimensionsInjector);
            predefinedDimensionsInjector.FramingSettingsPathsInjectorCLT = core;
            core.Start();
            return core.Result;
        }
    }

    class PredefinedDimensionsAsyncMainView : ICommandStart
    {
        /// <summary> Most recent copy of the view close action created. </summary>
        private static Action _viewClose = null;



        /// <summary>
        /// Has no initializer, so it is null until Execute assigns Core; a start created elsewhere
        /// without assigning it hands null to the view model.
        /// </summary>
        public FramingSettingsPathsInjector FramingSettingsPathsInjectorCLT;

        public Result Start(UIApplication uiApp)
        {
            var icon = BrinoNo.Utilities.ImageUtils.ToBitmapImage(Properties.Resources.docx16);
            if (PredefinedDimensionsViewModel.Disposed)
            {
                var vm = new PredefinedDimensionsViewModel(FramingSettingsPathsInjectorCLT);
                var openView = new BrinoNo.Revit.FramingDimensioning.Plugin.Starts.OpenAsyncCollapsableSubView(uiApp, false, icon, vm);
                _viewClose = openView.Close;

                // The sub-view's Start result is returned directly as this start's result.
                return openView.Start(uiApp, vm, true);
            }

            // View already opened: activate it if not busy.
            _viewClose?.Invoke();
            _viewClose = null;

            return Result.Cancelled;            
        }
    }
}
