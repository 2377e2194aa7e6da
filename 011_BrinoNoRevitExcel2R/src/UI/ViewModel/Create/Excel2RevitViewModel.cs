/*
 * Runs the Create window from file to drawn tables. The file picker publishes the sheets read from
 * a file, and OnExcelFileSelected turns each one into a row with its measured sheet info and its
 * target-view choices. DrawTables then builds one font and line-style mapping for all ticked rows
 * and passes each row's view to the table builder. The font source and the selected font are
 * copied into the shared StylesMapInfoProvider right before each use, by both the mapping dialog
 * and the draw. The commands are enabled only while at least one ticked row has no errors and, for
 * the Revit source, a font is chosen, and every property change rechecks this.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Revit.Excel2R.Models.TableBuilders;
using BrinoNo.Revit.Excel2R.Models.TableBuilders.FillRegionsBuilder;
using BrinoNo.Revit.Excel2R.Models.TableBuilders.LinesBuilder;
using BrinoNo.Revit.Excel2R.Models.TableBuilders.TextNotes;
using BrinoNo.Revit.Excel2R.Providers.Conversions;
using BrinoNo.Revit.Excel2R.Providers.Fonts;
using BrinoNo.Revit.Excel2R.Providers.LineStyles;
using BrinoNo.Revit.Excel2R.Providers.StylesMapping;
using BrinoNo.Revit.Excel2R.Providers.Views;
using BrinoNo.Revit.Excel2R.UI.Events;
using BrinoNo.Revit.Excel2R.UI.ViewModel.StylesMapping;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.DataAccess;
using BrinoNo.Revit.ExcelReader.DataAccess.Readers;
using BrinoNo.Revit.ExcelReader.DataAccess.SheetsReaders;
using BrinoNo.Revit.ExcelReader.Style;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.Utilities.AppDomainUtils;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.UI.ViewModel.Create
{
    /// <summary>
    /// The Create window: pick an Excel file, tick its sheets and where each goes (a new drafting
    /// view, an existing drafting view or a legend), choose the fonts, then draw. Wires the
    /// reading, measuring, styling and drawing providers the way the Update window does, so a
    /// table drawn here redraws the same way later.
    /// </summary>
    public class Excel2RevitViewModel : ViewModelBaseWithUIValidation
    {
        /// <summary>
        /// A private aggregator shared by the file picker, each sheet row and the mapping dialog,
        /// so their events stay inside this window.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private readonly IValueProvider<EReaderWsheet, ESheetInfo> _sheetInfoProvider;
        private readonly IValueProvider<Document, View> _newDraftingViewProvider;
        private readonly IValueProvider<ViewAndSettings, bool> _viewCleanupProvider;
        /// <summary>
        /// Shared by the mapping dialog and the draw, and keeps the picked types from ApplyMapping
        /// until DrawTables uses them.
        /// </summary>
        private readonly StylesMapInfoProvider _stylesMapInfoProvider;
        private readonly ITableBuilder _tableBuilder;
        private readonly LineStylesProvider _lineStylesProvider;
        private readonly ProjectTextNoteTypesProvider _projectTextNoteTypesProvider;

        /// <summary>
        /// Starts empty, so Sheets and SelectedSheets work before any file is loaded.
        /// </summary>
        private List<ESheetInfoVm> _sheets = new List<ESheetInfoVm>();
        private FontSource _tableFontSource = FontSource.Excel;
        private FontFamily _selectedFont;
        private List<FontFamily> _availableFonts;
        /// <summary>
        /// Defaults to true, so Excel cell fills are drawn unless the user unticks the option.
        /// </summary>
        private bool _importCellFillColoursFromExcel = true;

        public DocumentContainer DocH { get; }

        public SelectExcelFileViewModel SelectExcelFileVm { get; }

        public List<ESheetInfoVm> Sheets
        {
            get => _sheets;
            private set => SetProperty(ref _sheets, value);
        }

        public FontSource TableFontSource
        {
            get => _tableFontSource;
            set => SetProperty(ref _tableFontSource, value);
        }

        /// <summary>
        /// Three radio-button bools over one enum. Setting one to true switches the source and
        /// raises change for all three, so the other two untick; setting one to false does nothing,
        /// because the button that turns true makes the switch.
        /// </summary>
        public bool FontsFromExcel
        {
            get => TableFontSource == FontSource.Excel;
            set { if (value) { TableFontSource = FontSource.Excel; OnFontSourceChanged(); } }
        }

        public bool FontsFromRevit
        {
            get => TableFontSource == FontSource.Revit;
            set { if (value) { TableFontSource = FontSource.Revit; OnFontSourceChanged(); } }
        }

        public bool FontsByMapping
        {
            get => TableFontSource == FontSource.Mapping;
            set { if (value) { TableFontSource = FontSource.Mapping; OnFontSourceChanged(); } }
        }

        /// <summary>
        /// The installed font families, read the first time they are asked for.
        /// </summary>
        public List<FontFamily> AvailableFonts => _availableFonts ?? (_availableFonts = new AvailableFontFamiliesProvider().Provide(DocH.Doc));

        public FontFamily SelectedFont
        {
            get => _selectedFont;
            set => SetProperty(ref _selectedFont, value);
        }

        public bool ImportCellFillColoursFromExcel
        {
            get => _importCellFillColoursFromExcel;
            set => SetProperty(ref _importCellFillColoursFromExcel, value);
        }

        public RelayCommand DrawTableCommand { get; private set; }
        public RelayCommand MapStylesBeforeDrawCommand { get; private set; }
        public RelayCommand CancelCommand { get; private set; }

        public Excel2RevitViewModel(DocumentContainer docH)
        {
            DocH = docH;
            _eventAggregator = new EventAggregator();

            // The same converter and padding instances go to both measuring and drawing, so sheet
            // sizes and drawn sizes come from one conversion.
            var lenToRevit = new LenghtToRevitConverter();
            var heightToRevit = new HeightToRevitConverter();
            var fontSidePadding = new FontSidePaddingInFtProvider();

            // Draws lines, fill regions and text notes, with the text measured through its own
            // correction converters.
            _tableBuilder = new TableBuilder(
                DocH,
                false,
                new LinesProvider(DocH, lenToRevit, heightToRevit),
                new FillRegionsProvider(DocH, lenToRevit, heightToRevit),
                new ExcelTextNotesWithWidthProvider(DocH,
                    new TextCorrectionProvider(DocH,
                        new LenghtForTextMeasurementConverter(),
                        new HeightForTextMeasurementConverter()),
                    lenToRevit,
                    heightToRevit,
                    fontSidePadding));

            // Measures each sheet's rows, cell widths and cell heights in feet before anything is
            // drawn.
            _sheetInfoProvider = new SheetInfoProvider(new SheetRowsInfoProvider(DocH,
                lenToRevit,
                heightToRevit,
                new CellWidthInFtProvider(DocH, lenToRevit, fontSidePadding),
                new CellHeightInFtProvider(DocH, heightToRevit),
                fontSidePadding));

            _newDraftingViewProvider = new NewDraftingViewProvider();
            _viewCleanupProvider = new ViewCleanupProvider(DocH);
            _lineStylesProvider = new LineStylesProvider(DocH);
            _projectTextNoteTypesProvider = new ProjectTextNoteTypesProvider(DocH);

            // One NewTextNoteTypeProvider is used both when measuring fonts and when creating the
            // E2R text types in StylesMapInfoProvider.
            var newTextNoteTypeProvider = new NewTextNoteTypeProvider(DocH, _projectTextNoteTypesProvider);
            var fontStyleExcelToFeetsProvider = new FontStyleExcelToFeetsProvider(DocH, _newDraftingViewProvider, newTextNoteTypeProvider);
            var e2RFontNameProvider = new E2RFontNameProvider(DocH, fontStyleExcelToFeetsProvider);

            _stylesMapInfoProvider = new StylesMapInfoProvider(DocH,
                new ExcelSheetLineStylesInfoProvider(DocH),
                new ExcelReaderLineStyleProvider(DocH, _lineStylesProvider),
                new ExcelFontStylesToE2RFontsProvider(DocH, fontStyleExcelToFeetsProvider, e2RFontNameProvider),
                newTextNoteTypeProvider);

            // The picker reads files through an EReaderSheetsProvider; LoadExcelFile builds an
            // identical one for paths it is given.
            SelectExcelFileVm = new SelectExcelFileViewModel(DocH, _eventAggregator, null,
                new EReaderSheetsProvider(new EReaderPackExcelReader(), new EReaderPackSheetsCollector()));

            // Choosing a file rebuilds the rows; ticking a sheet only rechecks the commands.
            _eventAggregator.GetEvent<ExcelFileSelected<List<EReaderWsheet>>>().Subscribe(OnExcelFileSelected);
            _eventAggregator.GetEvent<ExcelSheetSelected<bool>>().Subscribe(x => RaiseCanExecuteChanged());

            DrawTableCommand = new RelayCommand(o => ExecuteDrawTableCommand(), o => CanDraw());
            MapStylesBeforeDrawCommand = new RelayCommand(o => ExecuteMapStylesBeforeDrawCommand(), o => CanDraw());
            CancelCommand = new RelayCommand(o => CloseView(false));
            // Any property change rechecks the commands; for example, choosing the Revit source
            // with no font disables Draw until SelectedFont is set.
            PropertyChanged += (s, e) => RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Reads the file as the file picker does and lists its sheets.
        /// </summary>
        public void LoadExcelFile(string filePath)
        {
            // Sets the path first so the picker shows the file, then publishes as the picker
            // would, which runs OnExcelFileSelected.
            SelectExcelFileVm.FilePath = filePath;
            _eventAggregator.GetEvent<ExcelFileSelected<List<EReaderWsheet>>>().Publish(
                new EReaderSheetsProvider(new EReaderPackExcelReader(), new EReaderPackSheetsCollector()).Provide(filePath));
        }

        /// <summary>
        /// One row per readable sheet; the first sheet is ticked. The target views offered are a
        /// new drafting view, and existing drafting views and legends when the project has any.
        /// </summary>
        private void OnExcelFileSelected(List<EReaderWsheet> sheets)
        {
            var rows = new List<ESheetInfoVm>();
            // View templates are left out, so they are never offered as targets.
            var allDrafting = new AllDraftingViewsProviderProviderFactory().Construct().Provide(DocH.Doc)
                .Where(x => !x.V.IsTemplate).ToList();
            var legends = new LegendsViewsProviderProviderFactory().Construct().Provide(DocH.Doc);
            // The names of every view in the project are handed to each row.
            var allViewNames = new FilteredElementCollector(DocH.Doc).OfClass(typeof(View)).Select(x => x.Name).ToList();

            // A new drafting view is always offered; for example, a project with drafting views
            // but no legends offers NewDrafting and ExistingDrafting only.
            var sources = new List<ViewSource> { ViewSource.NewDrafting };
            if (allDrafting.Any())
            {
                sources.Add(ViewSource.ExistingDrafting);
            }
            if (legends.Any())
            {
                sources.Add(ViewSource.ExistingLegend);
            }

            // A null sheet list produces no rows.
            foreach (var sheet in sheets ?? new List<EReaderWsheet>())
            {
                var sheetInfo = _sheetInfoProvider.Provide(sheet);
                // Sheets the info provider cannot read are dropped, so there can be fewer rows
                // than sheets.
                if (sheetInfo == null)
                {
                    continue;
                }
                // Every row gets the same rows list it is being added to, so once loading ends
                // each row can see all the others.
                rows.Add(new ESheetInfoVm(_eventAggregator, rows, DocH, _newDraftingViewProvider, _viewCleanupProvider, sheetInfo,
                    sources, allViewNames, allDrafting.Select(x => (Element)x.V).ToList(), allDrafting, legends));
            }

            if (rows.Any())
            {
                // The first row is ticked so that Draw can be used right after loading if that row
                // has no errors.
                rows[0].IsSelected = true;
            }
            // Assigning a new list raises the change through SetProperty, so the view rebinds.
            Sheets = rows;
        }

        private void OnFontSourceChanged()
        {
            OnPropertyChanged(nameof(FontsFromExcel));
            OnPropertyChanged(nameof(FontsFromRevit));
            OnPropertyChanged(nameof(FontsByMapping));
        }

        private void RaiseCanExecuteChanged()
        {
            DrawTableCommand?.OnCanExecuteChanged();
            MapStylesBeforeDrawCommand?.OnCanExecuteChanged();
        }

        /// <summary>
        /// Rows without sheet info are left out, and a null Sheets gives an empty list.
        /// </summary>
        private List<ESheetInfoVm> SelectedSheets => Sheets?.Where(x => x.IsSelected && x.SheetInfo != null).ToList() ?? new List<ESheetInfoVm>();

        private bool CanDraw()
        {
            var selected = SelectedSheets;
            // For example, two ticked rows where one has errors give false, and the Revit source
            // with SelectedFont null gives false.
            return selected.Any() && selected.All(x => !x.HasErrors)
                && (TableFontSource != FontSource.Revit || SelectedFont != null);
        }

        /// <summary>
        /// The mapping dialog's rows: each Excel font against the project's text types and each
        /// border style against the project's line styles, preset to the E2R ones when they exist.
        /// </summary>
        public FontsAndLinesMappingViewModel CreateMappingViewModel()
        {
            // The font choice is copied in first, because under the Revit source ProvideUnmapped
            // sets each sheet font's AssignedName to SelectedFont.
            _stylesMapInfoProvider.TableFontSource = TableFontSource;
            _stylesMapInfoProvider.SelectedFont = SelectedFont;
            var unmapped = _stylesMapInfoProvider.ProvideUnmapped(SelectedSheets.Select(x => x.SheetInfo).ToList());

            var textTypes = _projectTextNoteTypesProvider.Provide()
                .Select(x => new E2RFont { FontElement = x, FontElementId = x.Id, GeneratedName = x.Name }).ToList();
            var fonts = new List<MappingViewModel<E2RFont>>();
            foreach (var font in unmapped.Item1)
            {
                // Each Excel font heads its own choice list, followed by all the project's text
                // types.
                var choices = new List<E2RFont> { font };
                choices.AddRange(textTypes);
                fonts.Add(new MappingViewModel<E2RFont>(choices, font,
                    textTypes.FirstOrDefault(x => x.GeneratedName == font.GeneratedName) ?? font));
            }

            // A null result from the line-style provider is treated as no styles.
            var lineStyles = (_lineStylesProvider.Provide() ?? new List<Element>())
                .Select(x => new E2RLineStyle { Name = x.Name, E2RName = x.Name, IntenalName = x.Name, StyleElement = x, StyleElementId = x.Id }).ToList();
            var lines = new List<MappingViewModel<E2RLineStyle>>();
            foreach (var line in unmapped.Item2)
            {
                var choices = new List<E2RLineStyle> { line };
                choices.AddRange(lineStyles);
                lines.Add(new MappingViewModel<E2RLineStyle>(choices, line,
                    lineStyles.FirstOrDefault(x => x.Name == line.E2RName) ?? line));
            }

            return new FontsAndLinesMappingViewModel(DocH, _eventAggregator, null, lines, fonts);
        }

        /// <summary>
        /// Takes over the types picked in the mapping dialog; the next draw uses them.
        /// </summary>
        public void ApplyMapping(FontsAndLinesMappingViewModel mapping)
        {
            // Switching to Mapping is what makes Provide use the dictionaries below; under the
            // other sources they are ignored.
            TableFontSource = FontSource.Mapping;
            OnFontSourceChanged();
            // Rows left without a Revit element are dropped, so those fonts get a new E2R type at
            // draw. The keys are unique because ProvideUnmapped removes duplicate fonts by caption
            // and duplicate border styles by value.
            _stylesMapInfoProvider.MappedFonts = mapping.MappingFonts
                .Where(x => x.MappedToItem?.FontElement != null)
                .ToDictionary(x => x.SourceItem.ExcelFontStyle.FontCaption, x => x.MappedToItem.FontElement);
            _stylesMapInfoProvider.MappedLines = mapping.MappingLines
                .Where(x => x.MappedToItem?.StyleElement != null)
                .ToDictionary(x => x.SourceItem.LineType, x => x.MappedToItem.StyleElement);
        }

        /// <summary>
        /// Draws every ticked sheet into its view. True when at least one table was drawn; a
        /// cancel in the progress window stops after the current sheet.
        /// </summary>
        public bool DrawTables()
        {
            var selected = SelectedSheets;
            // Checked again here because DrawTables is public and can be called without going
            // through the command.
            if (!selected.Any() || selected.Any(x => x.HasErrors))
            {
                return false;
            }

            // The tables are drawn in the container's transaction; the command that opened the
            // group commits or rolls it back when the window closes.
            DocH.StartTransaction(Localization.GetString("commandExcel2Revit"));
            ProgressUtilities.ShowProgress(ConfigAppDomain.GetComponentDisplayName(), true, true);
            int drawn = 0;
            try
            {
                ProgressUtilities.SetComment(Localization.GetString("messagePreparingSheetStyles"), false);
                // The window's current choices are copied in, since the mapping dialog may have
                // run with other ones.
                _stylesMapInfoProvider.TableFontSource = TableFontSource;
                _stylesMapInfoProvider.SelectedFont = SelectedFont;
                var mapping = _stylesMapInfoProvider.Provide(new StylesMappingCalculationInfo
                {
                    SheetInfos = selected.Select(x => x.SheetInfo).ToList()
                });
                // A null mapping means some type or style could not be found or made; nothing is
                // drawn, and the finally block still hides the progress window.
                if (mapping == null)
                {
                    return false;
                }

                foreach (var sheet in selected)
                {
                    ProgressUtilities.SetStatus(string.Format(Localization.GetString("messageDrawingExcelSheet"), sheet.SheetInfo.Sheet.Name));
                    // The row returns its target view; a row with no view is skipped and not
                    // counted.
                    var target = sheet.Provide();
                    if (target?.V == null)
                    {
                        continue;
                    }
                    // Fill regions are drawn only while the fill option is ticked; true is counted
                    // as one drawn table.
                    if (_tableBuilder.Provide(new TableDrawSettings
                    {
                        V = target,
                        SheetInfo = sheet.SheetInfo,
                        StylesMapping = mapping,
                        FillRegions = ImportCellFillColoursFromExcel
                    }))
                    {
                        drawn++;
                    }
                    // Cancel is checked after each sheet, so the sheet being drawn is always
                    // finished first.
                    if (ProgressUtilities.WasTerminatedByUser())
                    {
                        break;
                    }
                }
                // Regenerates once, after all sheets, rather than once per sheet.
                DocH.RegenerateDocument();
            }
            finally
            {
                // Runs on every path, including the early return and exceptions, so the progress
                // window never stays open.
                ProgressUtilities.Hide();
            }
            // For example, three ticked sheets where one is drawn before a cancel return true.
            return drawn > 0;
        }

        private void ExecuteDrawTableCommand()
        {
            if (DrawTables())
            {
                // The window closes with true only when something was drawn; otherwise it stays
                // open.
                CloseView(true);
            }
        }

        private void ExecuteMapStylesBeforeDrawCommand()
        {
            var mappingVm = CreateMappingViewModel();
            var mappingView = new Views.StylesMapping.FontsAndLinesMappingView(mappingVm);
            // ShowDialog returns a nullable bool, and only an explicit true applies the mapping
            // and draws; any other close leaves the earlier source and mapping as they were.
            if (mappingView.ShowDialog() == true)
            {
                ApplyMapping(mappingVm);
                ExecuteDrawTableCommand();
            }
        }
    }
}
