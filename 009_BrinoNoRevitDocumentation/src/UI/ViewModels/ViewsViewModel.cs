/*
 * Builds the "views" menu page, whose seven actions create, configure, update or delete
 * single-element and multi-element views. The create, update and delete actions come in pairs that
 * build SmartViewsGenerate, SmartViewsUpdate or SmartViewsDelete with false for single-element and
 * true for multi-element. Before the handlers run, both the constructor and the action enumeration
 * set the global frame host type to LocalElements. A shared static flag records whether the page
 * is live.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using BrinoNo.Revit.SmartViews.Starts;
using BrinoNo.Revit.WPFStyles.Controls;
using System;
using Ac.Mui;
using Ac.Mui.Navigator;
using System.Collections.Generic;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.Documentation.Commands;

namespace BrinoNo.Revit.Documentation.UI.ViewModels
{
    public class ViewsViewModel : IMovableMenuViewMainVM, IDisposable
    {
        public string Title { get; set; }
        /// <summary>
        /// Same shared-flag scheme as the dimensions page: static, starting true, and set by
        /// whichever constructor or Dispose ran last.
        /// </summary>
        private static bool _disposed = true;
        public static bool Disposed => _disposed;

        public void Dispose()
        {
            _disposed = true;
        }

        public ViewsViewModel()
        {
            Title = Localization.GetString("cViewsMainView").Replace("\r\n", "");

            _disposed = false;

            // Global state: it changes the frame host type for all code reading GLOBAL_STATE, not
            // only for this page.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.LocalElements;
        }

        /// <summary>
        /// Because this is an iterator, the assignment below runs only when enumeration starts, not
        /// when the method is called. Each fresh enumeration therefore sets LocalElements again,
        /// even if other code changed it after construction.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.LocalElements;

            yield return new TaskAction(CreateSingleElementViews, Localization.GetString("CreateSingleElementViews"), "0", new CustomTooltip(Localization.GetString("CreateSingleElementViews"), Localization.GetString("CreateSingleElementViewsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/1Views/1._Create_Single-Element_Views32.png", "32");

            yield return new TaskAction(CreateMultiElementViews, Localization.GetString("CreateMultiElementViews"), "0", new CustomTooltip(Localization.GetString("CreateMultiElementViews"), Localization.GetString("CreateMultiElementViewsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/1Views/2._Create_Multi-Elements_Views32.png", "32");

            yield return new TaskAction(ViewsConfiguration, Localization.GetString("ViewsConfiguration"), "0", new CustomTooltip(Localization.GetString("ViewsConfiguration"), Localization.GetString("ViewsConfigurationTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/1Views/3._View_Configurations32.png", "32");

            yield return new TaskAction(UpdateSingleElementViews, Localization.GetString("UpdateSingleElementViews"), "0", new CustomTooltip(Localization.GetString("UpdateSingleElementViews"), Localization.GetString("UpdateSingleElementViewsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/1Views/4._Update_Single-Element_Views16.png", "16");

            yield return new TaskAction(UpdateMultiElementViews, Localization.GetString("UpdateMultiElementViews"), "0", new CustomTooltip(Localization.GetString("UpdateMultiElementViews"), Localization.GetString("UpdateMultiElementViewsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/1Views/5._Update_Multi-Element_Views16.png", "16");

            // The header and tooltip are taken into locals here, unlike the inline calls in the
            // other entries; the resulting entry has the same shape.
            string header = Localization.GetString("DeleteSingleElementViews");
            string tooltip = Localization.GetString("DeleteSingleElementViewsTooltip");
            yield return new TaskAction(DeleteSingleElementViews, Localization.GetString("DeleteSingleElementViews"), "0", new CustomTooltip(header, tooltip), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/1Views/6._Delete_Single-Element_Views16.png", "16");

            yield return new TaskAction(DeleteMultiElementViews, Localization.GetString("DeleteMultiElementViews"), "0", new CustomTooltip(Localization.GetString("DeleteMultiElementViews"), Localization.GetString("DeleteMultiElementViewsTooltip")), "pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/1Views/7._Delete_Multi-Element_Views16.png", "16");
        }

        /// <summary>
        /// The Result returned by Start is stored but never checked, so a failed or cancelled run
        /// leaves nothing here to react to; the same holds for every handler below.
        /// </summary>
        private void CreateSingleElementViews(UIApplication uiApp)
        {
            Result result = new SmartViewsGenerate(false).Start(uiApp);
        }

        private void CreateMultiElementViews(UIApplication uiApp)
        {
            // true selects the multi-element variant; the single-element handler above passes
            // false to the same constructor.
            Result result = new SmartViewsGenerate(true).Start(uiApp);
        }

        private void ViewsConfiguration(UIApplication uiApp)
        {
            // The only handler without a single/multi flag; it opens the views configuration
            // instead.
            new cViewsConfiguration().Start(uiApp);
        }

        private void UpdateSingleElementViews(UIApplication uiApp)
        {
            Result result = new SmartViewsUpdate(false).Start(uiApp);
        }

        private void UpdateMultiElementViews(UIApplication uiApp)
        {
            Result result = new SmartViewsUpdate(true).Start(uiApp);
        }

        /// <summary>
        /// Delete follows the same flag convention, false for single-element views and true for
        /// multi-element views below.
        /// </summary>
        private void DeleteSingleElementViews(UIApplication uiApp)
        {
            Result result = new SmartViewsDelete(false).Start(uiApp);
        }

        private void DeleteMultiElementViews(UIApplication uiApp)
        {
            Result result = new SmartViewsDelete(true).Start(uiApp);
        }
    }
}
