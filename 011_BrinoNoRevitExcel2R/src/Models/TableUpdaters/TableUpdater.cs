/*
 * Rebuilds a table in an existing Revit view from its linked Excel sheet by chaining injected
 * providers. The sheet is read by file path and sheet name, analysed into sheet info and turned
 * into a font and line style mapping. The view is then cleared and the table builder draws the
 * result. Each stage feeds the next, and a null or false from any stage, or any exception, ends
 * the run with false.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.ExcelReader;
using BrinoNo.Revit.ExcelReader.DataAccess;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Revit.Excel2R.Models.TableBuilders;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.Revit.Extentions.Utilities;
using Ac.Mui;

namespace BrinoNo.Revit.Excel2R.Models.TableUpdaters
{
    public class TableUpdater : ITableUpdater, IValueProvider<ViewAndSettings, bool>
    {
        private DocumentContainer _docH;
        private IValueProvider<FileAndSheetName, EReaderWsheet> _sheetProvider;
        private IValueProvider<EReaderWsheet, ESheetInfo> _sheetInfoProvider;
        private IValueProvider<StylesMappingCalculationInfo, StylesMappingInfo> _stylesMapInfoProviderForUpdate;
        private IValueProvider<ViewAndSettings,bool> _viewCleanupProvider;
        private TableBuilders.ITableBuilder _tableBuilder;


        /// <summary>
        /// No collaborator is checked for null here, so a missing one fails inside Provide and
        /// yields false.
        /// </summary>
        public TableUpdater(DocumentContainer docH ,IValueProvider<FileAndSheetName, EReaderWsheet> sheetProvider,
                                                    IValueProvider<EReaderWsheet, ESheetInfo> sheetInfoProvider,
                                                    IValueProvider<StylesMappingCalculationInfo, StylesMappingInfo> stylesMapInfoProviderForUpdate,
                                                    IValueProvider<ViewAndSettings,bool> viewCleanupProvider,
                                                    TableBuilders.ITableBuilder tableBuilder)
        {
            _docH = docH;
            _sheetProvider = sheetProvider;
            _sheetInfoProvider = sheetInfoProvider;
            _stylesMapInfoProviderForUpdate = stylesMapInfoProviderForUpdate;
            _viewCleanupProvider = viewCleanupProvider;
            _tableBuilder = tableBuilder;
        }

        public bool Provide(ViewAndSettings item)
        {
            try
            {
                // Opens the progress window only when it is not already shown, so an already open
                // window is reused.
                if (!ProgressUtilities.IsShown())
                {
                    ProgressUtilities.ShowProgress(ConfigAppDomain.GetComponentDisplayName(), true, true);
                }
                ProgressUtilities.SetComment(Localization.GetString("messageAlteringExcelFile"), false);
                var sheet = _sheetProvider.Provide(new FileAndSheetName() { FilePath = item.Settings.ExcelFileName, SheetName = item.Settings.ExcelSheet });
                if (sheet != null)
                {
                    ProgressUtilities.SetComment(Localization.GetString("messageExtractingSheetInformation"), false);
                    var sheetInfo = _sheetInfoProvider.Provide(sheet);
                    if (sheetInfo != null)
                    {
                        ProgressUtilities.SetComment(Localization.GetString("messagePreparingSheetStyles"), false);
                        // The mapping is computed from a one-element sheet list together with the
                        // view and its settings.
                        var stylesMapInfo = _stylesMapInfoProviderForUpdate.Provide(new StylesMappingCalculationInfo() { SheetInfos = new System.Collections.Generic.List<ESheetInfo> { sheetInfo }, V = item });
                        if (stylesMapInfo != null)
                        {
                            // Cleanup runs only after the sheet, its analysis and the style
                            // mapping have all succeeded, so a failure in those stages leaves the
                            // view's current content untouched; if cleanup returns false, nothing
                            // is drawn.
                            if (_viewCleanupProvider.Provide(item))
                            {
                                // Whether cell fill colours become filled regions follows the
                                // view's ImportCellFillColoursFromExcel setting.
                                var tableSettings = new TableDrawSettings() { V = item, SheetInfo = sheetInfo, StylesMapping = stylesMapInfo, FillRegions = item.Settings.ImportCellFillColoursFromExcel };
                                var result = _tableBuilder.Provide(tableSettings);
                                return result;
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            return false;
        }
    }
}
