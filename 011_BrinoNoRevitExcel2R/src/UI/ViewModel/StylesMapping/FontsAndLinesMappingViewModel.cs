/*
 * Backs a window that shows how line styles and fonts are mapped, and lets the user pick between
 * drawing the table, going back, or opening a size converter. The constructor stores the document
 * container and services, builds the commands, and then assigns the two mapping lists passed in by
 * the caller. Drawing and going back differ only in the result handed to CloseView, so the opener
 * decides what happens next from that flag and reads the mapping lists from this object.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using BrinoNo.CommonControls.UI.DialogService;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.Excel2R.UI.ViewModel.SizeConverter;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.Excel2R.Commands;
using BrinoNo.Revit.Excel2R.UI.Views.SizeConverter;
using BrinoNo.Common.UI;
using System.Windows;

namespace BrinoNo.Revit.Excel2R.UI.ViewModel.StylesMapping;

public class FontsAndLinesMappingViewModel : ViewModelBaseWithUIValidation
{
    private IEventAggregator _eventAggregator;
    private IMessageDialogService _messageDialogService;

    private List<MappingViewModel<E2RLineStyle>> _mappingLines;
    private List<MappingViewModel<E2RFont>> _mappingFonts;

    public DocumentContainer DocH { get; set; }

    public RelayCommandWithRS DrawTableCommand { get; private set; }
    public RelayCommandWithRS BackCommand { get; private set; }
    public RelayCommandWithRS SizeConverterCommand { get; private set; }

    public List<MappingViewModel<E2RLineStyle>> MappingLines
    {
        get => _mappingLines;
        set => SetProperty(ref _mappingLines, value);
    }

    public List<MappingViewModel<E2RFont>> MappingFonts
    {
        get => _mappingFonts;
        set => SetProperty(ref _mappingFonts, value);
    }

    public FontsAndLinesMappingViewModel(
        DocumentContainer docH,
        IEventAggregator eventAggregator,
        IMessageDialogService messageDialogService,
        List<MappingViewModel<E2RLineStyle>> mappingLines,
        List<MappingViewModel<E2RFont>> mappingFonts)
    {
        DocH = docH;
        _eventAggregator = eventAggregator;
        _messageDialogService = messageDialogService;
        // Commands are created before the lists are set, so they already exist when the
        // MappingLines and MappingFonts change notices are raised.
        this.Initialize();

        MappingLines = mappingLines;
        MappingFonts = mappingFonts;
    }

    public void Initialize()
    {
        this.InitializeCommands();
    }

    public override void ViewLoaded()
    {
        this.SubscribeEvents();
    }

    private void SubscribeEvents()
    {

    }

    private void InitializeCommands()
    {
        DrawTableCommand =
            new RelayCommandWithRS(ExecuteDrawTableCommand, CanExecuteDrawTableCommand);
        BackCommand = new RelayCommandWithRS(ExecuteBackCommandCommand, CanExecuteBackCommandCommand);
        SizeConverterCommand = new RelayCommandWithRS(ExecuteSizeConverterCommand);
    }
    
    private bool CanExecuteDrawTableCommand(object obj)
    {
        return true;
    }

    private void ExecuteDrawTableCommand(object obj)
    {
        // Passes true to CloseView, while the back command passes false; this result is the only
        // thing that tells the two apart.
        this.CloseView(true);
    }

    private bool CanExecuteBackCommandCommand(object obj)
    {
        return true;
    }

    private void ExecuteBackCommandCommand(object obj)
    {
        this.CloseView(false);
    }

    private void ExecuteSizeConverterCommand(object obj)
    {
        // Each run builds a new model and view model over the same document container, so no
        // converter state carries over from one opening to the next.
        SizeConverterMainViewModel sizeConverterMVM = new SizeConverterMainViewModel(new SizeConverterModel(DocH));
        SizeConverterMainView sizeConverterMV = new SizeConverterMainView(sizeConverterMVM);
        sizeConverterMV.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        // The help command is attached before the window is shown, so it is available for the
        // whole modal session.
        WindowHelpCommand.SetWindowHelpCommand(sizeConverterMV, CommandEHelp.GetHelpURL());
        // ShowDialog blocks until the converter window closes, and its result is not used.
        sizeConverterMV.ShowDialog();
    }
}
