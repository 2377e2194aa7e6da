/*
 * Revit command that opens the views view model in a collapsible asynchronous sub-view. Execute
 * wraps a ViewsAsyncMainView start in Core and stores that Core in its
 * FramingSettingsPathsInjectorCLT. Start checks the static Disposed flag on ViewsViewModel. When
 * the flag is set, it creates the view model with no arguments, records the sub-view's Close in
 * the static _viewClose and starts the sub-view. Otherwise the recorded Close runs once and
 * Cancelled is returned.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.WPFStyles;
using System;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Documentation.Commands
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cViewsMainView : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            ViewsAsyncMainView ViewsInjector = new ViewsAsyncMainView();
            Core.Core core = new Core.Core(commandData.Application, ViewsInjector);
            ViewsInjector.FramingSettingsPathsInjectorCLT = core;
            core.Start();
            return core.Result;
        }
    }

    class ViewsAsyncMainView : ICommandStart
    {
        /// <summary> Most recent copy of the view close action created. </summary>
        private static Action _viewClose = null;



        public FramingSettingsPathsInjector FramingSettingsPathsInjectorCLT = null;

        public Result Start(UIApplication uiApp)
        {
            var icon = BrinoNo.Utilities.ImageUtils.ToBitmapImage(Properties.Resources.docx16);
            // Qualified through UI.ViewModels relative to the enclosing namespace, as this file
            // has no using directive for that namespace.
            if (UI.ViewModels.ViewsViewModel.Disposed)
            {
                var vm = new UI.ViewModels.ViewsViewModel();
                var openView = new OpenAsyncCollapsableSubView(uiApp,  false, icon, vm);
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
