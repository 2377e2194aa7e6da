/*
 * Lists the drafting and legend views that carry import settings in the document, and lets the
 * user delete them or rebuild them from their source workbooks. The constructor wires up a table
 * updater from sheet readers, measuring providers, style-mapping providers, a view cleanup
 * provider and a table builder. These share one set of length, height and padding converters.
 * ViewLoaded fills AvailableViews and gives each item this window's private event aggregator, so
 * each selection change comes back through ViewSelectionChanged and recomputes AllSelected. The
 * delete and update commands each confirm through a dialog and change the document, then commit
 * the open transaction, start a new one, and reload the list.
 */
#nullable enable
using Ac.Mui;
using BrinoNo.CollectionExtensions;
using BrinoNo.Common.UI;
using BrinoNo.Common.ValueProviders.Implementations.Elements;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.CommonControls.UI.DialogService;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Revit.Excel2R.Models.TableBuilders;
using BrinoNo.Revit.Excel2R.Models.TableBuilders.FillRegionsBuilder;
using BrinoNo.Revit.Excel2R.Models.TableBuilders.LinesBuilder;
using BrinoNo.Revit.Excel2R.Models.TableBuilders.TextNotes;
using BrinoNo.Revit.Excel2R.Models.TableUpdaters;
using BrinoNo.Revit.Excel2R.Providers.Conversions;
using BrinoNo.Revit.Excel2R.Providers.Fonts;
using BrinoNo.Revit.Excel2R.Providers.LineStyles;
using BrinoNo.Revit.Excel2R.Providers.StylesMapping;
using BrinoNo.Revit.Excel2R.Providers.Views;
using BrinoNo.Revit.Excel2R.UI.Events;
using BrinoNo.Revit.Excel2R.UI.Views;
using BrinoNo.Revit.ExcelReader.DataAccess;
using BrinoNo.Revit.ExcelReader.DataAccess.Readers;
using BrinoNo.Revit.ExcelReader.DataAccess.SheetsReaders;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace BrinoNo.Revit.Excel2R.UI.ViewModel.Update;

public class Excel2RUpdateViewModel : ViewModelBaseWithUIValidation
{
    private IEventAggregator _eventAggregator;
    /// <summary>
    /// Mirrors whether every listed view is selected; ViewSelectionChanged keeps it current, and
    /// the select-all command reads it to decide which way to toggle.
    /// </summary>
    private bool _allSelected = false;

    private ITableUpdater _tableUpdater;
    private IProvider<List<ViewAndSettingsViewModel>> _availableViewsProvider;
    private ObservableCollection<ViewAndSettingsViewModel> _availableViews;

    public DocumentContainer DocH { get; set; }

    /// <summary>
    /// Captions for the two states of the select-all toggle.
    /// </summary>
    public string SelectAllButtonText => Localization.GetString("buttonSelectAll_Select", "Select All");
    public string DeselectAllButtonText => Localization.GetString("buttonSelectAll_Deselect", "Deselect All");

    public bool AllSelected
    {
        get => _allSelected;
        set => SetProperty(ref _allSelected, value);
    }

    public string ExistingTablesCount
    {
        get
        {
            // The localized text is a format string with one placeholder for the count; while
            // AvailableViews is null, for example during a reload, the count shown is 0.
            var unformatted = Localization.GetString("labelInfoExistingTableCount");
            int count = this.AvailableViews?.Count ?? 0;
            return string.Format(unformatted, count.ToString());
        }
    }

    public ObservableCollection<ViewAndSettingsViewModel> AvailableViews
    {
        get => _availableViews;
        set
        {
            SetProperty(ref _availableViews, value);
            // ExistingTablesCount is derived from AvailableViews, so replacing the collection must
            // also notify it; adding or removing items inside the same collection does not reach
            // this setter.
            OnPropertyChanged(nameof(ExistingTablesCount));
        }
    }

    public RelayCommand SelectAllCommand { get; private set; }
    public RelayCommand DeleteViewsCommand { get; private set; }
    public RelayCommand UpdateViewsCommand { get; private set; }

    /// <summary>
    /// Set to true once a delete or update has been committed, so the caller can tell whether the
    /// document changed while this window was open.
    /// </summary>
    public bool AnyChangeToRevit { get; set; }

    public Excel2RUpdateViewModel(DocumentContainer docH)
    {
        DocH = docH;

        // A new aggregator owned by this object, so only the items created here publish on it and
        // selection events stay within this window.
        _eventAggregator = new EventAggregator();

        // One instance of each converter and of the padding provider is shared by the table
        // builder and the sheet info provider, so sizes measured from the sheet and sizes drawn
        // use the same conversions.
        var lenToRevit = new LenghtToRevitConverter();
        var heightToRevit = new HeightToRevitConverter();
        var fontSidePadding = new FontSidePaddingInFtProvider();

        var tableBuilder = new TableBuilder(
            DocH,
            true,
            new LinesProvider(
                DocH,
                lenToRevit,
                heightToRevit),
            new FillRegionsProvider(
                DocH,
                lenToRevit,
                heightToRevit),
            new ExcelTextNotesWithWidthProvider(DocH,
                new TextCorrectionProvider(DocH,
                    new LenghtForTextMeasurementConverter(),
                    new HeightForTextMeasurementConverter()),
                lenToRevit,
                heightToRevit,
                fontSidePadding)
        );

        var sheetInfoProvider = new SheetInfoProvider(new SheetRowsInfoProvider(DocH,
            lenToRevit,
            heightToRevit,
            new CellWidthInFtProvider(DocH, lenToRevit, fontSidePadding),
            new CellHeightInFtProvider(DocH, heightToRevit),
            fontSidePadding
        ));

        var newDraftingViewProvider = new NewDraftingViewProvider();
        var lineStylesProvider = new LineStylesProvider(DocH);

        var projectTextNoteTypesProvider = new ProjectTextNoteTypesProvider(DocH);
        var newTextNoteTypeProvider = new NewTextNoteTypeProvider(
            DocH,
            projectTextNoteTypesProvider
        );

        var fontStyleExcelToFeetsProvider = new FontStyleExcelToFeetsProvider(
            DocH,
            newDraftingViewProvider,
            newTextNoteTypeProvider
        );

        var e2RFontNameProvider = new E2RFontNameProvider(DocH, fontStyleExcelToFeetsProvider);

        // The ! operator only silences nullable warnings; it adds no null check at run time.
        var stylesMappingInfoProviderForUpdate = new StylesMapInfoProviderForUpdate(DocH,
            new ExcelSheetLineStylesInfoProvider(DocH)!,
            projectTextNoteTypesProvider!, lineStylesProvider,
            new ExcelReaderLineStyleProvider(DocH, lineStylesProvider),
            new ExcelFontStylesToE2RFontsProvider(DocH, fontStyleExcelToFeetsProvider,
                e2RFontNameProvider),
            new TextNoteTypeRevitSizeInfoProvider(DocH, newDraftingViewProvider),
            newTextNoteTypeProvider);

        // ExecuteUpdateViewsCommand calls Provide on this updater once for each selected view.
        _tableUpdater = new TableUpdater(docH,
            new EReaderSheetProvider(new EReaderSheetsProvider(
                new EReaderPackExcelReader(),
                new EReaderPackSheetsCollector())),
            sheetInfoProvider,
            stylesMappingInfoProviderForUpdate,
            new ViewCleanupProvider(DocH),
            tableBuilder
        );

        this.InitializeCommands();
        this.SubscribeEvents();

        // Any property change re-evaluates all three commands. Selection changes arrive here too,
        // because ViewSelectionChanged raises a notice for AllSelected, and that refreshes delete
        // and update as soon as the first item is ticked.
        base.PropertyChanged += (s, e) =>
        {
            SelectAllCommand.OnCanExecuteChanged();
            DeleteViewsCommand.OnCanExecuteChanged();
            UpdateViewsCommand.OnCanExecuteChanged();
        };
    }

    private void SubscribeEvents()
    {
        // Items publish this event from their Selected setter; the handler recomputes AllSelected.
        _eventAggregator.GetEvent<ViewForUpdateSelectionChanged>().Subscribe(ViewSelectionChanged);
    }

    private void InitializeCommands()
    {
        SelectAllCommand = new RelayCommand(ExecuteSelectAllCommand, CanExecuteSelectAllCommand);
        DeleteViewsCommand =
            new RelayCommand(ExecuteDeleteViewsCommand, CanExecuteDeleteViewsCommand);
        UpdateViewsCommand =
            new RelayCommand(ExecuteUpdateViewsCommand, CanExecuteUpdateViewsCommand);
    }

    public override void ViewLoaded()
    {
        // The views provider is built when the view loads, not in the constructor, and the list is
        // read from it at once.
        _availableViewsProvider = new ViewAndSettingsViewModelsProvider(DocH,
            new DraftingViewsProviderProviderFactory().Construct(),
            new LegendsViewsProviderProviderFactory().Construct());

        this.CollectAvailableViewsWithSettings();
    }

    private void CollectAvailableViewsWithSettings()
    {
        this.AvailableViews =
            new ObservableCollection<ViewAndSettingsViewModel>(_availableViewsProvider.Provide());

        // The aggregator is attached only after the items exist, so any Selected values set while
        // the provider builds them publish nothing.
        this.AvailableViews?.ForEachExt(x => x.EventAggregator = _eventAggregator);
    }

    #region SelectAllCommand

    /// <summary>
    /// With AvailableViews null the lifted comparison null &gt; 0 is false, so the command stays
    /// disabled until the list is loaded and while it is empty.
    /// </summary>
    private bool CanExecuteSelectAllCommand(object obj) => this.AvailableViews?.Count > 0;

    private void ExecuteSelectAllCommand(object obj)
    {
        // Works as a toggle: if every view is selected it clears them all, otherwise it selects
        // them all. Each setter publishes a selection event, so ViewSelectionChanged runs once per
        // item and AllSelected is correct after the last one.
        if (AllSelected)
        {
            this.AvailableViews.ForEachExt(x => x.Selected = false);
        }
        else
        {
            this.AvailableViews.ForEachExt(x => x.Selected = true);
        }
    }

    #endregion

    #region DeleteViews

    /// <summary>
    /// The == true comparison turns the null result for a missing list into false.
    /// </summary>
    private bool CanExecuteDeleteViewsCommand(object obj) =>
        this.AvailableViews?.Any(x => x.Selected) == true;

    private void ExecuteDeleteViewsCommand(object obj)
    {
        // The selection is copied to a list before the dialog opens, so the loop below works on a
        // fixed set of views.
        var selected = this.AvailableViews.Where(x => x.Selected).ToList();

        var userQuestion = new SelectedViewsUpdateViewModel(selected
            .Select(x => x.ViewAndSettings.Name)
            .ToList());
        var selectedViewsUpdateView = new SelectedViewsUpdateView(userQuestion);

        // The confirmation dialog is shared with the update command, and only these two labels set
        // its wording.
        selectedViewsUpdateView.labelNote.Content =
            Localization.GetString("labelFollowingViewsWillBeDeleted");
        selectedViewsUpdateView.labelYesNoQuestion.Content =
            Localization.GetString("labelQuestionAreYouSureYouWantToDelete");

        if (selectedViewsUpdateView.ShowDialog() == true)
        {
            var deleted = new List<ViewAndSettingsViewModel>();

            foreach (var view in selected)
            {
                // Views are matched to the active view by name, and the active view is never
                // deleted; the user gets a message for it instead.
                if (view.ViewAndSettings.Name !=
                    DocH.Doc.ActiveView.GetViewName())
                {
                    // Any view group tied to these settings is removed first, then the view
                    // element itself is deleted.
                    ViewCleanupProvider.DeleteViewGroupIfAny(view.ViewAndSettings);
                    DocH.Doc.DeleteElement(view.ViewAndSettings.V);
                    deleted.Add(view);
                }
                else
                {
                    MessageBox.Show(
                        string.Format(Localization.GetString("messageViewCantBeDeleted"),
                            view.ViewAndSettings.Name
                        ),
                        CurrentComponent.Component.DisplayName,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }

            // Nothing is committed or reloaded if no view was removed, for example when the only
            // selected view was the active one.
            if (deleted.Any())
            {
                AnyChangeToRevit = true;

                // Relies on a transaction already being open on DocH. It regenerates and commits
                // that transaction, then starts a new one, so the deletions are saved and a
                // transaction stays open for later commands in this window.
                DocH.RegenerateDocument();
                DocH.CommitTransaction(false, false);
                DocH.StartTransaction(Localization.GetString("commandExcel2RevitUpdate"));

                var deletedViewsView = new ViewsUpdatedView(
                    new ViewsUpdatedViewModel(deleted
                        .Select(x => x.ViewAndSettings.Settings.ViewName).ToList()
                    ));

                deletedViewsView.labelPerformedAction.Content =
                    Localization.GetString("labelFollowingSuccessfullyDeleted");

                deletedViewsView.ShowDialog();

                // The list is cleared and rebuilt from the document so removed views drop out;
                // each assignment also refreshes the count and the command states.
                this.AvailableViews = null;
                this.CollectAvailableViewsWithSettings();
            }
        }
    }

    #endregion

    #region UpdateViews

    /// <summary>
    /// Uses the same rule as delete: the command is enabled only when the list exists and at least
    /// one item is selected.
    /// </summary>
    private bool CanExecuteUpdateViewsCommand(object obj) =>
        this.AvailableViews?.Any(x => x.Selected) == true;

    private void ExecuteUpdateViewsCommand(object obj)
    {
        var selected = this.AvailableViews.Where(x => x.Selected).ToList();

        var userQuestion = new SelectedViewsUpdateViewModel(selected
            .Select(x => x.ViewAndSettings.Name)
            .ToList());
        var selectedViewsUpdateView = new SelectedViewsUpdateView(userQuestion);

        selectedViewsUpdateView.labelNote.Content =
            Localization.GetString("labelFollowingViewsWillBeUpdated");
        selectedViewsUpdateView.labelYesNoQuestion.Content =
            Localization.GetString("labelQuestionAreYouSureYouWantToUpdate");

        if (selectedViewsUpdateView.ShowDialog() == true)
        {
            var updated = new List<ViewAndSettingsViewModel>();

            ProgressUtilities.ShowProgress(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), true, true);

            // The counter starts at 1 and is raised after the status is set, so three views show
            // 1/3, 2/3 and 3/3.
            int counter = 1;
            int count = selected.Count;
            foreach (var view in selected)
            {
                ProgressUtilities.SetStatus(
                    $"{string.Format(Localization.GetString("messageProgress_Comment_UpdatingView"), view.ViewAndSettings.Name)}, {counter}/{count}"
                );
                counter++;

                // A view whose source file is missing is deleted instead of rebuilt, with the same
                // active-view guard as the delete command. Every other state, including values not
                // listed here, goes to the table updater.
                switch (view.ViewState)
                {
                    case ViewState.FileNotFound:
                        if (view.ViewAndSettings.Name !=
                            DocH.Doc.ActiveView.GetViewName())
                        {
                            ViewCleanupProvider.DeleteViewGroupIfAny(view.ViewAndSettings);
                            DocH.Doc.DeleteElement(view.ViewAndSettings.V);
                            updated.Add(view);
                        }
                        else
                        {
                            MessageBox.Show(
                                string.Format(Localization.GetString("messageViewCantBeDeleted"),
                                    view.ViewAndSettings.Name
                                ),
                                CurrentComponent.Component.DisplayName,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        break;

                    case ViewState.Ok:
                    case ViewState.FileModified:
                    default:
                        // Provide reports whether the view was rebuilt; only then is the view
                        // counted and the document regenerated, before the next view is processed.
                        if (_tableUpdater.Provide(view.ViewAndSettings))
                        {
                            updated.Add(view);
                            DocH.RegenerateDocument();
                        }

                        break;
                }

                // Cancellation is checked after each view, so the current view is always finished,
                // and views already handled are still committed below.
                if (ProgressUtilities.WasTerminatedByUser())
                    break;
            }

            // The progress window is hidden on every path, before any result dialog opens.
            ProgressUtilities.Hide();

            if (updated.Any())
            {
                AnyChangeToRevit = true;

                DocH.RegenerateDocument();
                DocH.CommitTransaction(false, false);
                DocH.StartTransaction(Localization.GetString("commandExcel2RevitUpdate"));

                var regeneratedViewsView = new ViewsUpdatedView(
                    new ViewsUpdatedViewModel(updated
                        .Select(x => x.ViewAndSettings.Settings.ViewName).ToList()
                    ));

                regeneratedViewsView.labelPerformedAction.Content =
                    Localization.GetString("labelFollowingSuccessfullyUpdated");

                regeneratedViewsView.ShowDialog();

                this.AvailableViews = null;
                // The old items are dropped, so no selection event will reset AllSelected; it is
                // cleared directly before the list is reloaded.
                this.AllSelected = false;

                this.CollectAvailableViewsWithSettings();
            }
        }
    }

    #endregion

    private void ViewSelectionChanged()
    {
        // All returns true on an empty list, so with no views AllSelected becomes true.
        this.AllSelected = AvailableViews.All(x => x.Selected);
        // Raised explicitly so the PropertyChanged handler refreshes the command states even when
        // SetProperty finds the value unchanged.
        OnPropertyChanged(nameof(AllSelected));
    }
}
