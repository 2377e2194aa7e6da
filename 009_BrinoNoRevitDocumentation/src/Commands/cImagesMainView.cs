/*
 * Revit command that opens the images view model in a collapsible asynchronous sub-view. Execute
 * creates the ImagesAsyncMainView start, wraps it in Core and stores that Core in the start's
 * FramingSettingsPathsInjectorCLT, which becomes the view model's constructor argument. The static
 * _viewClose keeps the latest sub-view's Close between runs, because every run uses a new start
 * instance.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.Documentation.UI.ViewModels;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.WPFStyles;
using System;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;

namespace BrinoNo.Revit.Documentation.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cImagesMainView : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            ImagesAsyncMainView ImagesInjector = new ImagesAsyncMainView();
            Core.Core core = new Core.Core(commandData.Application, ImagesInjector);
            // Must happen before core.Start, because the field is read only when Start builds the
            // view model.
            ImagesInjector.FramingSettingsPathsInjectorCLT = core;
            core.Start();
            return core.Result;
        }
    }

    class ImagesAsyncMainView : ICommandStart
    {
        /// <summary> Most recent copy of the view close action created. </summary>
        private static Action _viewClose = null;



        public FramingSettingsPathsInjector FramingSettingsPathsInjectorCLT = null;

        public Result Start(UIApplication uiApp)
        {
            var icon = BrinoNo.Utilities.ImageUtils.ToBitmapImage(Properties.Resources.docx16);
            // Disposed is read on the type, so it is shared across runs: true lets a new sub-view
            // be built, and false sends the call to the close branch below.
            if (ImagesViewModel.Disposed)
            {
                var vm = new ImagesViewModel(FramingSettingsPathsInjectorCLT);
                var openView = new OpenAsyncCollapsableSubView(uiApp,  false, icon, vm);
                _viewClose = openView.Close;

                return openView.Start(uiApp, vm, true);
            }

            // View already opened: activate it if not busy.
            _viewClose?.Invoke();
            _viewClose = null;

            return Result.Cancelled;
        }


    }
}
