/*
 * Defines the Revit external commands behind the menu entries: the create and update dialogs,
 * switching the tooltip window on and off, and opening the help, update and about targets. Each
 * command enters through Execute, which forwards the UIApplication to Start(UIApplication). The
 * dialog and tooltip commands store it in UiApp, hand themselves to a new Core and return the
 * Result that Core reports; their parameterless Start holds the actual work and reads UiApp. The
 * dialog commands open a transaction group on a DocumentContainer before showing the window, then
 * close it with flags chosen by the dialog outcome.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Ac.AppApi.Controllers.Interfaces;
using Ac.Mui;
using BrinoNo.Common.Command;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.Core;
using BrinoNo.Revit.Excel2R.UI.Views.Update;
using BrinoNo.Revit.Excel2R.UI.ViewModel.Update;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Common.UI;

namespace BrinoNo.Revit.Excel2R.Commands
{
#region Update

    /// <summary>
    /// Runs the Excel2RUpdateView dialog inside a container transaction group and transaction.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CommandExcel2RUpdate : ICommandStart, IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        #region ICommandStart Members

        public UIApplication UiApp { get; set; }

        #endregion

        #region IExternalCommand Members

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message,
            ElementSet elements)
        {
            return this.Start(commandData.Application);
        }

        #endregion

        #region ISmartRevitAppWithResult

        /// <summary>
        /// UiApp is stored before Core is created because the parameterless Start reads it; the
        /// value returned is Core.Result, not anything computed here.
        /// </summary>
        public Autodesk.Revit.UI.Result Start(UIApplication UiApp)
        {
            this.UiApp = UiApp;

            var core = new Core.Core();
            core.Start(this);

            return core.Result;
        }

        #endregion


        /// <summary>
        /// Result starts as Cancelled and becomes Succeeded only after both close calls on the
        /// confirm path complete. A dialog closed without confirming, an exception inside the
        /// dialog flow, or a failure creating the container all return Cancelled.
        /// </summary>
        public Autodesk.Revit.UI.Result Start()
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Cancelled;

            try
            {
                // The container is created outside the inner try, so if its constructor or
                // StartTransactionGroup throws there is nothing to close and the outer catch
                // returns Cancelled.
                var container = new DocumentContainer((UIApplication) UiApp);
                container.StartTransactionGroup(Localization.GetString("commandExcel2RevitUpdate"));
                try
                {
                    // Started inside the inner try, so a failure here still reaches the catch that
                    // closes the group.
                    container.StartTransaction(Localization.GetString("commandExcel2RevitUpdate"), null, null);

                    var vm = new Excel2RUpdateViewModel(container);
                    var w = new Excel2RUpdateView(vm);
                    WindowHelpCommand.SetWindowHelpCommand(w, CommandEHelp.GetHelpURL());
                    // The window settings file is bound only when the config reports this mode;
                    // otherwise no settings file is attached.
                    if (BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                    {
                        ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(w, "Manage Tables WinSettings.xml",
                            true);
                    }

                    // ShowDialog returns a nullable bool and GetValueOrDefault turns null into
                    // false, so only an explicit true counts as confirmation. On both paths the
                    // transaction is closed before the group that encloses it.
                    if (w.ShowDialog().GetValueOrDefault())
                    {
                        container.CommitTransaction(false, false);
                        container.CommitTransactionGroup(false);
                        result = Autodesk.Revit.UI.Result.Succeeded;
                    }
                    else
                    {
                        // The cancel path passes true to both close calls, the same flags as the
                        // exception path, and leaves result as Cancelled.
                        container.CommitTransaction(true, false);
                        container.CommitTransactionGroup(true);
                    }
                }
                catch
                {
                    // Any exception from the view model, the window or the confirm-path commits
                    // lands here and the close calls are repeated with the cancel flags; if these
                    // throw as well, the outer catch absorbs it.
                    container.CommitTransaction(true, false);
                    container.CommitTransactionGroup(true);
                    result = Autodesk.Revit.UI.Result.Cancelled;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Reports the command as available in every context, regardless of the application or the
        /// selected categories.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
            Autodesk.Revit.DB.CategorySet selectedCategories)
        {
            return true;
        }
    }

#endregion

#region Create

    /// <summary>
    /// Calls HideForm on a WinTooltip.App. An App can be passed to Start(UIApplication, App); when
    /// none is passed, each run creates a new one.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CommandToolTipOff : ICommandStart, IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        #region ICommandStart Members

        /// <summary>
        /// Optional App supplied through Start; null means a fresh App is created for the run.
        /// </summary>
        private BrinoNo.Revit.Excel2R.WinTooltip.App _tooltipApp = null;
        public UIApplication UiApp { get; set; }

        #endregion

        #region IExternalCommand Members

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message,
            ElementSet elements)
        {
            return this.Start(commandData.Application);
        }

        #endregion

        #region ISmartRevitAppWithResult

        public Autodesk.Revit.UI.Result Start(UIApplication UiApp) => Start(UiApp, tooltipApp: null);

        public Autodesk.Revit.UI.Result Start(
            UIApplication UiApp,
            BrinoNo.Revit.Excel2R.WinTooltip.App tooltipApp = null)
        {
            _tooltipApp = tooltipApp;
            this.UiApp = UiApp;

            var core = new Core.Core();
            core.Start(this);

            return core.Result;
        }

        #endregion


        /// <summary>
        /// Runs HideForm inside a Revit transaction on the active document, and result becomes
        /// Succeeded only after Commit. On an exception the transaction is rolled back only while
        /// its status is still Started, because a transaction that never started or has already
        /// committed cannot be rolled back.
        /// </summary>
        public Autodesk.Revit.UI.Result Start()
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Cancelled;
            try
            {
                // The active document is read outside the inner try. With no active document the
                // exception goes to the outer catch and the result stays Cancelled.
                using (var t = new Transaction(UiApp.ActiveUIDocument.Document))
                {
                    try
                    {
                        t.Start(Localization.GetString("commandToolTipOff"));
                        var tooltipApp = _tooltipApp ?? new BrinoNo.Revit.Excel2R.WinTooltip.App();
                        tooltipApp.HideForm(UiApp);
                        t.Commit();
                        result = Autodesk.Revit.UI.Result.Succeeded;
                    }
                    catch
                    {
                        if (t.GetStatus() == TransactionStatus.Started)
                        {
                            t.RollBack();
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        public bool IsCommandAvailable(UIApplication applicationData,
            Autodesk.Revit.DB.CategorySet selectedCategories)
        {
            return true;
        }
    }

    /// <summary>
    /// Counterpart of CommandToolTipOff that calls ShowForm instead of HideForm; the transaction,
    /// rollback and result rules are the same.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CommandToolTipOn : ICommandStart, IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        #region ICommandStart Members

        private BrinoNo.Revit.Excel2R.WinTooltip.App _tooltipApp = null;
        public UIApplication UiApp { get; set; }

        #endregion

        #region IExternalCommand Members

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message,
            ElementSet elements)
        {
            return this.Start(commandData.Application);
        }

        #endregion

        #region ISmartRevitAppWithResult

        public Autodesk.Revit.UI.Result Start(UIApplication UiApp) => Start(UiApp, tooltipApp: null);

        public Autodesk.Revit.UI.Result Start(
            UIApplication UiApp,
            BrinoNo.Revit.Excel2R.WinTooltip.App tooltipApp = null)
        {
            _tooltipApp = tooltipApp;
            this.UiApp = UiApp;

            var core = new Core.Core();
            core.Start(this);

            return core.Result;
        }

        #endregion


        public Autodesk.Revit.UI.Result Start()
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Cancelled;

            try
            {
                using (var t = new Transaction(UiApp.ActiveUIDocument.Document))
                {
                    try
                    {
                        t.Start(Localization.GetString("commandToolTipOn"));
                        // Uses the App injected through Start when there is one; otherwise it
                        // creates an App for this run only.
                        var tooltipApp = _tooltipApp ?? new BrinoNo.Revit.Excel2R.WinTooltip.App();
                        tooltipApp.ShowForm(UiApp);
                        t.Commit();
                        result = Autodesk.Revit.UI.Result.Succeeded;
                    }
                    catch
                    {
                        if (t.GetStatus() == TransactionStatus.Started)
                        {
                            t.RollBack();
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        public bool IsCommandAvailable(UIApplication applicationData,
            Autodesk.Revit.DB.CategorySet selectedCategories)
        {
            return true;
        }
    }

    /// <summary>
    /// Shows the about information without Core or a transaction; the command is read-only and
    /// journals no command data.
    /// </summary>
    [TransactionAttribute(TransactionMode.ReadOnly)]
    [Journaling(JournalingMode.NoCommandData)]
    public class CommandAbout : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        #region IExternalCommand Members

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message,
            ElementSet elements)
        {
            return this.Start(commandData.Application);
        }

        #endregion

        #region ISmartRevitAppWithResult

        /// <summary>
        /// Language is set from config with "en" as the default and passed into InitAppDomain
        /// together with the product resource strings and the help address. After the culture
        /// reset, Language is assigned once more, just before labelAboutText is read.
        /// </summary>
        public Autodesk.Revit.UI.Result Start(UIApplication UiApp)
        {
            Localization.Language = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
            BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.InitAppDomain(Localization.Language,
                Properties.Resources.ApplicationData_ProductDOC2,
                Properties.Resources.ApplicationData_SubProductDOC2, CommandEHelp.GetHelpURL());
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Localization.Language = BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetDesiredLanguage("en");
            string aboutText = Localization.GetString("labelAboutText");
            Ac.Products.Licence.Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package,
                CurrentComponentId.Id, aboutText, BrinoNo.Revit.Extentions.Licencing.LicencingManager.ShowLicButton);

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        #endregion
    }

    /// <summary>
    /// Opens the address from GetHelpURL through HttpLinkLauncher; GetHelpURL is also used by the
    /// other commands and by the ribbon.
    /// </summary>
    [TransactionAttribute(TransactionMode.ReadOnly)]
    [Journaling(JournalingMode.NoCommandData)]
    public class CommandEHelp : IExternalCommand, ISmartRevitAppWithResult
    {
        #region IExternalCommand Members

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message,
            ElementSet elements)
        {
            return this.Start(commandData.Application);
        }

        #endregion

        #region ISmartRevitAppWithResult

        public Autodesk.Revit.UI.Result Start(UIApplication UiApp)
        {
            Ac.Gui.Controls.HttpLinkLauncher.OpenLink(GetHelpURL());
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        #endregion

        /// <summary>
        /// Takes the first available source: the config help address when it is not null or
        /// whitespace, then the component's EHelpUrl parameter when it is non-null, and otherwise
        /// the built-in fallback address. For EHelpUrl only null falls through to the fallback.
        /// </summary>
        public static string GetHelpURL()
        {
            if (
                !string.IsNullOrWhiteSpace(BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetHelpAdress(
                    CurrentComponent.Component)))
                return BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetHelpAdress(
                    CurrentComponent.Component);

            if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
                return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");
            return @"http://www.vendor.example/products/excel2r/e-help";
        }
    }

    /// <summary>
    /// Opens the address from GetUpdateURL through HttpLinkLauncher.
    /// </summary>
    [TransactionAttribute(TransactionMode.ReadOnly)]
    [Journaling(JournalingMode.NoCommandData)]
    public class CommandUpdate : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        /// <summary>
        /// Mutable default that CreateMenu.CreateRibbon overwrites with the version check's address
        /// when the ribbon is built from startup.
        /// </summary>
        public static string UpdateUrl = @"http://www.vendor.example/products/excel2r/download";

        #region IExternalCommand Members

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message,
            ElementSet elements)
        {
            return this.Start(commandData.Application);
        }

        #endregion

        #region ISmartRevitAppWithResult

        public Autodesk.Revit.UI.Result Start(UIApplication UiApp)
        {
            Ac.Gui.Controls.HttpLinkLauncher.OpenLink(GetUpdateURL());
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        #endregion

        /// <summary>
        /// A non-null UpdateUrl component parameter wins over the static field, so the version
        /// check's address is used only when that parameter is absent.
        /// </summary>
        public static string GetUpdateURL()
        {
            if (CurrentComponent.Component.Parameters.GetValue("UpdateUrl") != null)
                return CurrentComponent.Component.Parameters.GetValue("UpdateUrl");
            return UpdateUrl;
        }
    }

    /// <summary>
    /// Runs the CreateMainView dialog in a transaction group, with an optional action invoked
    /// before the view model is built.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CommandExcel2R : ICommandStart, IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        #region ICommandStart Members

        /// <summary>
        /// Optional action from Start(UIApplication, Action); it is null when the command starts
        /// through Execute or the one-argument Start.
        /// </summary>
        private Action _toolSettingsInjection;
        public UIApplication UiApp { get; set; }

        #endregion

        #region IExternalCommand Members

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message,
            ElementSet elements)
        {
            return this.Start(commandData.Application);
        }

        #endregion

        #region ISmartRevitAppWithResult

        public Autodesk.Revit.UI.Result Start(UIApplication UiApp) => Start(UiApp, toolSettingsInjection: null);

        public Autodesk.Revit.UI.Result Start(
            UIApplication UiApp,
            Action toolSettingsInjection = null)
        {
            _toolSettingsInjection = toolSettingsInjection;
            this.UiApp = UiApp;
            
            var core = new Core.Core();
            core.Start(this);

            return core.Result;
        }

        #endregion


        /// <summary>
        /// Opens the group, runs the injected action if there is one, then shows the window.
        /// Confirming passes false to both close calls and returns Succeeded; cancelling or any
        /// exception passes true and returns Cancelled.
        /// </summary>
        public Autodesk.Revit.UI.Result Start()
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Cancelled;

            try
            {
                var container = new DocumentContainer(UiApp);
                container.StartTransactionGroup(Localization.GetString("commandExcel2Revit"));
                try
                {
                    if (_toolSettingsInjection != null)
                    {
                        // Runs inside the inner try, so an exception from the injected action
                        // closes the group with the cancel flags instead of escaping.
                        _toolSettingsInjection();
                    }

                    var vm = new BrinoNo.Revit.Excel2R.UI.ViewModel.Create.Excel2RevitViewModel(container);

                    var w = new BrinoNo.Revit.Excel2R.UI.Views.Create.CreateMainView(vm);
                    // Content sizing is turned off and the size is fixed at 400 wide by 500 high
                    // before the settings file is bound.
                    w.SizeToContent = SizeToContent.Manual;
                    w.Height = 500;
                    w.Width = 400;
                    WindowHelpCommand.SetWindowHelpCommand(w, CommandEHelp.GetHelpURL());
                    ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(w, "CreateE2RViewWindowSettings.xml",
                        true);

                    if (w.ShowDialog().GetValueOrDefault())
                    {
                        container.CommitTransaction(false, false);
                        container.CommitTransactionGroup(false);
                        result = Autodesk.Revit.UI.Result.Succeeded;
                    }
                    else
                    {
                        container.CommitTransaction(true, false);
                        container.CommitTransactionGroup(true);
                    }
                }
                catch
                {
                    container.CommitTransaction(true, false);
                    container.CommitTransactionGroup(true);
                }
            }
            catch
            {
            }

            return result;
        }
        public bool IsCommandAvailable(UIApplication applicationData,
            Autodesk.Revit.DB.CategorySet selectedCategories)
        {
            return true;
        }
    }
#endregion
}
