/*
 * Builds the legends-and-data menu page as a fixed list of task actions. Each action ties a
 * localized label, tooltip and icon to a handler that starts one Revit command with the current
 * UIApplication. Most handlers first call SetSmartSheetsToolSettingsPath on the injected settings
 * object and then construct and start a new command; the Excel import handler instead passes that
 * setter to its command as a callback. One tooltip App is created in the constructor, shared by
 * the tooltip on and off commands, and unsubscribed from idling on Dispose. A static flag records
 * whether a view model of this type is currently live.
 */
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.Documentation.Properties;
using BrinoNo.Revit.DynamicLegend.Commands;
using BrinoNo.Revit.Excel2R.Commands;
using BrinoNo.Revit.Excel2R.UI.Views;
using BrinoNo.Revit.Excel2R.UI.Views.Create;
using BrinoNo.Revit.Excel2R.UI.Views.Update;
using BrinoNo.Revit.Excel2R.WinTooltip;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Forms.FramingDimensioning.UIProviders;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingDimensioning.Views.Update;
using BrinoNo.Revit.WPFStyles.Controls;
using BrinoNo.Utilities;
using Ac.Mui;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows;

namespace BrinoNo.Revit.Documentation.UI.ViewModels;
internal class LegendsAndDataViewModel: IMovableMenuViewMainVM, IDisposable
{
    /// <summary>
    /// Static, so every instance shares it: it is true before any instance exists, the constructor
    /// clears it and Dispose sets it again, so it reflects whichever instance was created or
    /// disposed last.
    /// </summary>
    private static bool _disposed = true;
    /// <summary>
    /// Injected settings holder; handlers call it just before starting a command so that the
    /// command reads the intended settings path.
    /// </summary>
    private readonly FramingSettingsPathsInjector _framingSettingsPathsInjectorCLT;
    /// <summary>
    /// Created once per view model and passed to both tooltip commands, so switching tooltips on
    /// and off acts on the same object.
    /// </summary>
    private App _tooltipApp;

    public string Title { get; set; }


    public static bool Disposed { get => _disposed; }

    /// <summary>
    /// Unsubscribes the tooltip App from idling before raising the shared flag; the constructor
    /// always assigns the App, so it is present on any instance built through it.
    /// </summary>
    public void Dispose()
    {
        _tooltipApp.UnsubscribeIdling();
        _disposed = true;
    }
    public LegendsAndDataViewModel(UIApplication uiApp, FramingSettingsPathsInjector framingSettingsPathsInjectorCLT)
    {
        _framingSettingsPathsInjectorCLT = framingSettingsPathsInjectorCLT;
        // Line breaks are removed rather than replaced with spaces, so text on either side of a
        // break is joined directly.
        this.Title = Ac.Mui.Localization.GetString("cLegendsAndDataMainView").Replace("\r\n", "");
        _disposed = false;
        _tooltipApp = new App(uiApp);
    }

    /// <summary>
    /// An iterator: the actions and their localized strings are built again each time the sequence
    /// is enumerated, in the order shown. The last argument is the icon size and matches the 16 or
    /// 32 suffix of each icon file name.
    /// </summary>
    IEnumerable<TaskAction> IMovableMenuViewMainVM.CreateTaskActions()
    {
        yield return new TaskAction(this.ImportDataFromExcel, Ac.Mui.Localization.GetString("ImportDataFromExcel"), "0",
            new CustomTooltip(Ac.Mui.Localization.GetString("ImportDataFromExcel"), Ac.Mui.Localization.GetString("ImportDataFromExcelTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/7LegendsAndData/1._Import_Data_From_Excel32.png",
            "32");

        yield return new TaskAction(this.ManageTables, Ac.Mui.Localization.GetString("ManageTables"), "0",
            new CustomTooltip(Ac.Mui.Localization.GetString("ManageTables"), Ac.Mui.Localization.GetString("ManageTablesTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/7LegendsAndData/2.2_Manage_Tables32.png",
            "32");

        yield return new TaskAction(this.TooltipOn, Ac.Mui.Localization.GetString("TooltipOn"), "0",
            new CustomTooltip(Ac.Mui.Localization.GetString("TooltipOn"), Ac.Mui.Localization.GetString("TooltipOnTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/7LegendsAndData/3._Tooltip_On16.png",
            "16");

        yield return new TaskAction(this.TooltipOff, Ac.Mui.Localization.GetString("TooltipOff"), "0",
            new CustomTooltip(Ac.Mui.Localization.GetString("TooltipOff"), Ac.Mui.Localization.GetString("TooltipOffTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/7LegendsAndData/4._Tooltip_Off16.png",
            "16");

        yield return new TaskAction(this.LoadSampleAnnotations, Ac.Mui.Localization.GetString("LoadSampleAnnotations"), "1",
            new CustomTooltip(Ac.Mui.Localization.GetString("LoadSampleAnnotations"), Ac.Mui.Localization.GetString("LoadSampleAnnotationsTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/7LegendsAndData/5._Load_Sample_Annotations16.png",
            "16");

        yield return new TaskAction(this.CreateEditLegend, Ac.Mui.Localization.GetString("CreateEditLegend"), "1",
            new CustomTooltip(Ac.Mui.Localization.GetString("CreateEditLegend"), Ac.Mui.Localization.GetString("CreateEditLegendTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/7LegendsAndData/6._Create-Edit_Legend32.png",
            "32");

        yield return new TaskAction(this.CreateEditLegendWithPreselectedTypes, Ac.Mui.Localization.GetString("CreateEditLegendWithPreselectedTypes"), "1",
            new CustomTooltip(Ac.Mui.Localization.GetString("CreateEditLegendWithPreselectedTypes"), Ac.Mui.Localization.GetString("CreateEditLegendWithPreselectedTypesTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/7LegendsAndData/7.2_Create-Edit_Legend16.png",
            "16");

        yield return new TaskAction(this.UpdateAllLegends, Ac.Mui.Localization.GetString("UpdateAllLegends"), "1",
            new CustomTooltip(Ac.Mui.Localization.GetString("UpdateAllLegends"), Ac.Mui.Localization.GetString("UpdateAllLegendsTooltip")),
            @"pack://application:,,,/BrinoNo.Revit.Documentation;component/Resources/Icons/7LegendsAndData/8._Update_All_Legends16.png",
            "16");
    }

    private void ImportDataFromExcel(UIApplication uiApp)
    {
        // The icon goes on a static property of the window type before the command starts, so it
        // is already set when the command runs.
        CreateMainView.WindowIcon = ImageUtils.BitmapToImageSource(Resources.docx16);
        // The settings-path setter is passed as a method group rather than called here, which
        // leaves it to the command to decide when to apply it.
        var ret = new CommandExcel2R().Start(uiApp, _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath);
    }

    private void ManageTables(UIApplication uiApp)
    {
        // Both update window types get the same icon, set statically before the command starts.
        Excel2RUpdateView.WindowIcon = ImageUtils.BitmapToImageSource(Resources.docx16);
        SelectedViewsUpdateView.WindowIcon = ImageUtils.BitmapToImageSource(Resources.docx16);

        _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath();
        var ret = new CommandExcel2RUpdate().Start(uiApp);
    }

    private void TooltipOn(UIApplication uiApp)
    {
        _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath();
        // Passes the shared tooltip App, so the command works on the same instance that Dispose
        // later unsubscribes.
        var ret = new CommandToolTipOn().Start(uiApp,_tooltipApp);
    }

    private void TooltipOff(UIApplication uiApp)
    {
        _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath();
        // Uses the same shared App as TooltipOn, so this command acts on the state that TooltipOn
        // set.
        var ret = new CommandToolTipOff().Start(uiApp, _tooltipApp);
    }

    private void LoadSampleAnnotations(UIApplication uiApp)
    {
        _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath();
        var ret = new CommandLoadExampleTags().Start(uiApp);
    }

    private void CreateEditLegend(UIApplication uiApp)
    {
        _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath();
        var ret = new CommandLegendNew().Start(uiApp);
    }

    private void CreateEditLegendWithPreselectedTypes(UIApplication uiApp)
    {
        _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath();
        var ret = new CommandLegendNewPreselect().Start(uiApp);
    }

    private void UpdateAllLegends(UIApplication uiApp)
    {
        _framingSettingsPathsInjectorCLT.SetSmartSheetsToolSettingsPath();
        var ret = new CommandLegendUpdate().Start(uiApp);
    }

}
