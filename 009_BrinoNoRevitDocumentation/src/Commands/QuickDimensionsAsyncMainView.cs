/*
 * Opens the quick-dimensions view model in a collapsible asynchronous sub-view. While that view
 * model is still live, Start runs the stored close delegate instead and reports Cancelled. The
 * static Disposed flag on QuickDimensionsViewModel picks the branch. The static _viewClose carries
 * the close delegate from one Start call to the next, because each command run creates a new
 * instance.
 */
using System;
using System.Windows;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.Documentation.UI.ViewModels;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.WPFStyles;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;
using BrinoNo.Utilities;

namespace BrinoNo.Revit.Documentation.Commands
{

    class QuickDimensionsAsyncMainView : ICommandStart
    {
        /// <summary> Most recent copy of the view close action created. </summary>
        private static Action _viewClose = null;


        /// <summary>
        /// Passed unchanged to the QuickDimensionsViewModel constructor; nothing in this class
        /// assigns it, so it is null unless a caller sets it before Start.
        /// </summary>
        public FramingSettingsPathsInjector FramingSettingsPathsInjectorCLT;

        public Result Start(UIApplication uiApp)
        {
            var icon = BrinoNo.Utilities.ImageUtils.ToBitmapImage(Properties.Resources.docx16);
            if (QuickDimensionsViewModel.Disposed)
            {
                var vm = new QuickDimensionsViewModel(FramingSettingsPathsInjectorCLT);
                var openView = new OpenAsyncCollapsableSubView(uiApp, false, icon, vm);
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
