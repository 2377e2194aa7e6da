/*
 * Builds the sheets menu page as five task actions. Each action ties a localized label, tooltip
 * and icon to a handler that starts one Revit command with the current UIApplication. The first
 * three handlers call SetSmartSheetsToolSettingsPath on the injected settings object before
 * starting their command. View distribution sets a window icon and calls SetCltToolSettings
 * instead, and the configuration action starts its command with no settings call. A static flag
 * tracks whether a view model of this type is live; this page holds no tooltip state, so Dispose
 * only sets that flag.
 */
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.Documentation.Properties;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Forms.FramingDimensioning.UIProviders;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingDimensioning.Views.Update;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using BrinoNo.Revit.SmartSheets.Commands;
using BrinoNo.Revit.SmartViews.Starts;
using BrinoNo.Revit.WPFStyles.Controls;
using BrinoNo.Utilities;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Text;

namespace BrinoNo.Revit.Documentation.UI.ViewModels;
internal class SheetsViewModel: IMovableMenuViewMainVM, IDisposable
{
    /// <summary>
    /// Shared by all instances: true until the constructor runs, false while an instance is live,
    /// and true again after Dispose is called on any instance.
    /// </summary>
    private static bool _disposed = true;
    private readonly FramingSettingsPathsInjector _framingSettingsPathsInjectorCLT;

    //IMenuViewMain
    public OpenAsyncCollapsableSubView MyOpenAsyncView { get; set; }
    public string Title { get; set; }


    public static bool Disposed { get => _disposed; }

    public void Dispose()
    {
        _disposed = true;
    }
    public SheetsViewModel(FramingSettingsPathsInjector framingSettingsPathsInjectorCLT)
    {
        _framingSettingsPathsInjectorCLT = framingSettingsPathsInjectorCLT;
        // Line breaks are dropped without adding a space, so text on either side of a break is
        // joined.
        this.Title = Ac.Mui.Localization.GetString("cSheetsMainView").Replace("\r\n", "");
        _disposed = false;
    }

    /// <summary>
    /// An iterator: the actions are rebuilt on each enumeration, in the order shown, and the last
    /// argument matches the 16 or 32 size suffix of each icon file name. The first three actions
    /// pass "0" as the third argument and the last two pass "1".
    /// </summary>
    IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
    {
        yield return new TaskAction(this.CreateSharedParameters, Ac.Mui.Localization.GetString("CreateSharedParameters"), "0",
            new CustomTooltip(Ac.Mui.Localization.GetString("CreateSharedParameters"), Ac.Mui.Localization.GetString("CreateSharedParametersTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/8Sheets/1._Create_Shared_Parameters.png",
            "16");
        yield return new TaskAction(this.ManageSheets, Ac.Mui.Localization.GetString("ManageSheets"), "0",
            new CustomTooltip(Ac.Mui.Localization.GetString("ManageSheets"), Ac.Mui.Localization.GetString("ManageSheetsTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/8Sheets/2._Manage_Sheets32.png",
            "32");
        yield return new TaskAction(this.ManageViewports, Ac.Mui.Localization.GetString("ManageViewports"), "0",
            new CustomTooltip(Ac.Mui.Localization.GetString("ManageViewports"), Ac.Mui.Localization.GetString("ManageViewportsTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/8Sheets/3._Manage_Viewports32.png",
            "32");
        yield return new TaskAction(this.DistributeViewsOnSheet, Ac.Mui.Localization.GetString("DistributeViewsOnSheet"), "1",
            new CustomTooltip(Ac.Mui.Localization.GetString("DistributeViewsOnSheet"), Ac.Mui.Localization.GetString("DistributeViewsOnSheetTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/8Sheets/4._Distribute_Views_On_Sheets32.png",
            "32");
        yield return new TaskAction(this.DistributeViewsOnSheetConfiguration, Ac.Mui.Localization.GetString("DistributeViewsOnSheetConfiguration"), "1",
            new CustomTooltip(Ac.Mui.Localization.GetString("DistributeViewsOnSheetConfiguration"), Ac.Mui.Localization.GetString("DistributeViewsOnSheetConfigurationTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/8Sheets/5._Distribute_Views_On_Sheets_Configuration32.png",
            "32");
    }

    private void CreateSharedParameters(UIApplication uiApp)
    {
        _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath();
        var ret = new CommandCreateParameters().Start(uiApp);
    }

    private void ManageSheets(UIApplication uiApp)
    {
        _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath();
        var ret = new cManageSheets().Start(uiApp);
    }

    private void ManageViewports(UIApplication uiApp)
    {
        _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath();
        var ret = new cViewports().Start(uiApp);
    }

    private void DistributeViewsOnSheet(UIApplication uiApp)
    {
        // The icon is set on the window type's static property before the command starts, so it is
        // in place when the command runs.
        ConfigurationSelectionMainView.WindowIcon = ImageUtils.BitmapToImageSource(Resources.docx16);
        // This handler applies the CLT tool settings rather than the SmartSheets path that the
        // other handlers on this page set.
        _framingSettingsPathsInjectorCLT.SetCltToolSettings();
        var ret = new PlaceSheet(null).Start(uiApp);
    }

    private void DistributeViewsOnSheetConfiguration(UIApplication uiApp)
    {
        // No settings method is called before this command starts, unlike the other handlers on
        // this page.
        var ret = new Commands.cDistributeViewsOnSheetConfiguration().Start(uiApp);
    }
}
