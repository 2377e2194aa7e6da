/*
 * Revit command that opens the assembly-views view model in a collapsible asynchronous sub-view.
 * Execute builds the AssemblyViewsAsyncMainView start, wraps it in Core and stores that same Core
 * in the start's FramingSettingsPathsInjectorCLT field, so the view model receives Core as its
 * injector. A second run while the view is live calls the previous sub-view's Close instead of
 * opening another one.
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
    class cAssemblyViewsMainView : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            AssemblyViewsAsyncMainView AssemblyViewsInjector = new AssemblyViewsAsyncMainView();
            Core.Core core = new Core.Core(commandData.Application, AssemblyViewsInjector);
            // Set after Core is built and before core.Start: this is the point where the Core
            // instance exists and the view model has not yet been created from the field.
            AssemblyViewsInjector.FramingSettingsPathsInjectorCLT = core;
            core.Start();
            return core.Result;
        }
    }

    class AssemblyViewsAsyncMainView : ICommandStart
    {
        /// <summary> Most recent copy of the view close action created. </summary>
        private static Action _viewClose = null;



        /// <summary>
        /// Read only in Start, where it becomes the view model's constructor argument; it stays
        /// null unless assigned beforehand.
        /// </summary>
        public FramingSettingsPathsInjector FramingSettingsPathsInjectorCLT = null;

        public Result Start(UIApplication uiApp)
        {
            var icon = BrinoNo.Utilities.ImageUtils.ToBitmapImage(Properties.Resources.docx16);
            if (AssemblyViewsViewModel.Disposed)
            {
                var vm = new AssemblyViewsViewModel(FramingSettingsPathsInjectorCLT);
                var openView = new OpenAsyncCollapsableSubView(uiApp, false, icon, vm);
                _viewClose = openView.Close;

                // The view model gets a reference to its own sub-view before Start runs.
                vm.MyOpenAsyncView = openView;
                return openView.Start(uiApp, vm, true);
            }

            // View already opened: activate it if not busy.
            _viewClose?.Invoke();
            _viewClose = null;

            return Result.Cancelled;
        }


    }
}
