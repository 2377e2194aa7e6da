/*
 * View model for a movable menu window that offers four assembly display actions on the active
 * Revit document. The constructor sets the shared static disposed flag to false and creates one
 * ElementViewControl set up as a form dialog with an empty modeless domain name. The isolate
 * action passes that controller by reference. The unhide action and Dispose both ask the
 * controller to restore hidden elements. Because the flag is static, Disposed reflects the latest
 * constructor or Dispose call across all instances.
 */
using BrinoNo.BimTreeCore;
using BrinoNo.Global;
using BrinoNo.Revit.Extentions.BIDGUI.BIDTreeBuilder.Core;
using BrinoNo.Revit.Extentions.BIDGUI.ElementViewController;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Common.Models;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.SmartAssemblies.ShowAssembliesManager;
using BrinoNo.Revit.WPFStyles.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Media.Imaging;

namespace BrinoNo.Revit.Documentation.Commands.AddModifyElements
{
    internal class ManageAssembliesAsyncVM : IMovableMenuViewMainVM, IDisposable
    {
        ElementViewControl _elementViewController = null;
        public string Title { get; set; }
        /// <summary>
        /// Starts true, so Disposed reports true before any instance exists; a second instance's
        /// constructor or Dispose overwrites the first one's state.
        /// </summary>
        private static bool _disposed = true;
        public static bool Disposed { get => _disposed; }

        public void Dispose()
        {
            // Hidden elements are restored before the flag is set, so closing the window does not
            // leave them hidden.
            _elementViewController.UnhideHiddenElementsWithTask();
            _disposed = true;
        }

        public ManageAssembliesAsyncVM(BitmapImage icon, UIApplication uiApp)
        {
            Title = Ac.Mui.Localization.GetString("ManageAssemblies");
            _disposed = false;
            _elementViewController = new ElementViewControl(uiApp);
            _elementViewController.FormDialogType = FormDialogType.Form;
            _elementViewController.ModelessDomainName = "";
            _elementViewController.UnhideOnIsolate = false;
            _elementViewController.UnhideCategoriesOnly = true;
        }

        /// <summary>
        /// Actions are yielded lazily in this order; the third argument is "0" for the two show
        /// actions and "1" for isolate and unhide.
        /// </summary>
        IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
        {
            yield return (new TaskAction(ShowPrimaryAssembly,
                Ac.Mui.Localization.GetString("ShowPrimaryAssembly"), 
                "0", 
                new CustomTooltip(Ac.Mui.Localization.GetString("ShowPrimaryAssembly"), 
                Ac.Mui.Localization.GetString("ShowPrimaryAssemblyTooltip"))));
            yield return (new TaskAction(ShowPrimaryAndSecondaryAssemblies,
                Ac.Mui.Localization.GetString("ShowPrimaryAndSecondaryAssemblies"), 
                "0", 
                new CustomTooltip(Ac.Mui.Localization.GetString("ShowPrimaryAndSecondaryAssemblies"), 
                Ac.Mui.Localization.GetString("ShowPrimaryAndSecondaryAssembliesTooltip"))));
            yield return (new TaskAction(IsolateSelectedAssemblies,
                Ac.Mui.Localization.GetString("IsolateSelectedAssemblies"), 
                "1",
                new CustomTooltip(Ac.Mui.Localization.GetString("IsolateSelectedAssemblies"), 
                Ac.Mui.Localization.GetString("IsolateSelectedAssembliesTooltip"))));
            yield return (new TaskAction(UnhideAssemblies,
                Ac.Mui.Localization.GetString("UnhideAssemblies"), 
                "1",
                new CustomTooltip(Ac.Mui.Localization.GetString("UnhideAssemblies"), 
                Ac.Mui.Localization.GetString("UnhideAssembliesTooltip"))));
        }

        private void ShowPrimaryAssembly(UIApplication uiApp)
        {
            WindowShowAssembliesLogic.ShowMainAssembly_Task(uiApp.ActiveUIDocument);
        }
        private void ShowPrimaryAndSecondaryAssemblies(UIApplication uiApp)
        {
            WindowShowAssembliesLogic.ShowMainAndSecondaryAssembly_Task(uiApp.ActiveUIDocument);
        }

        private void IsolateSelectedAssemblies(UIApplication uiApp)
        {
            // Passed by ref, so the logic may replace the controller; the field then holds
            // whichever instance it leaves, and UnhideAssemblies and Dispose later use that one.
            WindowShowAssembliesLogic.IsolateSelectedAssemblies_Task(uiApp.ActiveUIDocument, ref _elementViewController);
        }
        private void UnhideAssemblies(UIApplication uiApp)
        {
            // Same call as Dispose, but the disposed flag stays false.
            _elementViewController.UnhideHiddenElementsWithTask();
        }
    }
}
