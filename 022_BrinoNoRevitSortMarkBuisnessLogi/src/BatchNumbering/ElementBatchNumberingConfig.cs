/*
 * Lets the user map model categories to numbering configurations and then runs batch numbering
 * over every element of each mapped category. MapViewOnLoad fills two shared lookups: the category
 * list, and the configurations offered for each category. ConvertConfigToVM and
 * CollectConfiguration use these lookups to turn a saved batch configuration into editable rows
 * and back. The dialog entry points pass those three methods as delegates to the main view model.
 * They run DoBatchNumbering on the resulting rows, and each row is numbered either by a sort-mark
 * configuration or by a QR/barcode configuration. A repository manager stores batch configurations
 * as XML files in a folder chosen by application settings.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Services.CategoryProviders;
using BrinoNo.CollectionExtensions;
using BrinoNo.CommonControls.UI.ItemsMapping;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using BrinoNo.CommonControls.UI.ReportViews;
using BrinoNo.Common.Filtering.Interfaces;
using BrinoNo.Common.Model;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Repository.Configuration;
using BrinoNo.Repository.Configuration.Interfaces;
using BrinoNo.Repository.Repositories.Implementations;
using BrinoNo.Repository.Repositories.Interfaces;
using BrinoNo.Repository.Common;
using BrinoNo.Revit.Extentions.Common.Enums;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering.Persistance;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Providers;
using BrinoNo.Revit.SortMark.Core;
using BrinoNo.Revit.SortMark.BuisnessLogic.QrBarcode;
using BrinoNo.Revit.SortMark.Dto;
using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.Utilities;
using BrinoNo.Utilities.AppDomainUtils;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using DateTime = System.DateTime;
using BrinoNo.Common.ValueProviders;
using System.IO;
using BrinoNo.Repository.Data.Factory.Interfaces;
using BrinoNo.CommonControls.Services;
using BrinoNo.Repository.Data.Factory.Implemantations;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using MessageBox = System.Windows.Forms.MessageBox;
using Ac.ProgressBar;
using Autodesk.Revit.UI;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering
{
    /// <summary>
    /// Holds per-dialog state built by MapViewOnLoad and read by ConvertConfigToVM, AddNewItem and
    /// DoBatchNumbering, so one instance should serve one dialog session.
    /// </summary>
    public class ElementBatchNumberingConfig
    {
        /// <summary>
        /// Document wrapper passed to every provider, the numbering routines and the element
        /// lookups; it is set once in the constructor.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Returns the sort-mark configuration repository for a given category. Both configuration
        /// listing and default-configuration fallback go through it.
        /// </summary>
        private IValueProvider<Category, SMConfigRepository> _smConfigsRepositoryProvider;
        /// <summary>
        /// Recreated at the start of each dialog entry point and read by MapViewOnLoad, so
        /// MapViewOnLoad depends on one of those entry points having run first.
        /// </summary>
        private CategoriesByModelElementsProvider _categoriesProvider;

        /// <summary>
        /// Maps a category key (its integer id as a string) to the configurations selectable for
        /// it. The same dictionary instance is handed to every row view model and used for lookups
        /// in ConvertConfigToVM.
        /// </summary>
        private Dictionary<string, List<DisplayModel<IConfiguration>>> _categoriesConfigurations = new Dictionary<string, List<DisplayModel<IConfiguration>>>();

        /// <summary>
        /// Categories that have at least one usable configuration; each entry's Id matches a key in
        /// _categoriesConfigurations. It stays null until MapViewOnLoad finds such a category.
        /// </summary>
        private List<DisplayModel<Category>> _categoriesVms;

        /// <summary>
        /// The batch configuration last loaded or collected. Its name, GUID and predefined flag are
        /// carried over into each newly collected configuration.
        /// </summary>
        private ElementsBatchNumeringConfiguration _currentBatchNumberingConfig;
        /// <summary>
        /// Converts QR/barcode configurations into the manager that writes the codes, and exposes a
        /// per-built-in-category cache of elements that the QR path numbers.
        /// </summary>
        private QrBarcodeDataProvider _qrBarcodesDataProvider;

        public ElementBatchNumberingConfig(DocumentContainer docH)
        {
            _docH = docH;
            // Both providers are built here and live for the whole object, so configuration
            // repositories and the QR element cache are shared across dialog sessions of this
            // instance.
            _smConfigsRepositoryProvider = new SMConfigsRepositoryProvider(docH, true);
            _qrBarcodesDataProvider = new QrBarcodeDataProvider(docH);
        }

        /// <summary>
        /// Numbers elements by the stored batch configuration whose GUID or name equals
        /// goForConfigNameOrGUID. When no such configuration is found, or no name is given, no
        /// numbering runs and false is returned. Any exception also yields false.
        /// </summary>
        public bool ShowConfigWoodFramingCLT(string goForConfigNameOrGUID = null, BitmapImage windowIcon = null)
        {
            var res = false;
            try
            {
                // Built here rather than in the constructor, so each run sees the categories
                // present in the model at that moment.
                _categoriesProvider = new CategoriesByModelElementsProvider(_docH);
                var eventAggregator = new EventAggregator();
                // The event aggregator is shared between the repository manager and the main view
                // model so that they can talk to each other; true selects event-based saving.
                var repositoryVm = ConstructRepositoryManager(eventAggregator, true);

                MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration> mainVm = null;
                var view = new ItemsMappingDgvWithRepositoryView(true, windowIcon);

                // Picks the CLT-specific view model or the standard one; see
                // GetMainVmForWoodFramingCLT for the condition.
                mainVm = GetMainVmForWoodFramingCLT(goForConfigNameOrGUID, eventAggregator, repositoryVm, view);

                mainVm.Close += view.CloseView;
                view.DataContext = mainVm;
                view.Title = Localization.GetString("cElementsBatchNumbering");
                MapToItemsViewModel<Category, IConfiguration> mappedToRun = null;

                // Resolves the named configuration straight into rows without user interaction;
                // mappedToRun stays null when nothing matches.
                mappedToRun = GetMappedItemsForWoodFramingCLT(goForConfigNameOrGUID, repositoryVm, mappedToRun);

                // A null result means no stored configuration matched, so nothing is numbered and
                // res stays false.
                if (mappedToRun != null)
                {
                    res = DoBatchNumbering(mappedToRun);
                }
            }
            catch (Exception)
            {
            }

            return res;
        }

        /// <summary>
        /// A row counts only when both a category and a configuration are selected. Blank rows
        /// added by AddNewItem fail this test and are skipped by numbering and by
        /// CollectConfiguration.
        /// </summary>
        private static bool IsPicked(MapToItemViewModel<Category, IConfiguration> row)
        {
            return row.SourceItem?.Value != null && row.MappedToItem?.Value != null;
        }

        /// <summary>
        /// Numbers every row marked Perform that has a category and a configuration picked, one
        /// category at a time, and then shows a report or a success message. Returns false when no
        /// such row is marked or when the user cancels. A cancel returns at once and shows no report
        /// for the categories already numbered.
        /// </summary>
        private bool DoBatchNumbering(MapToItemsViewModel<Category, IConfiguration> mappedItems)
        {
            var isRun = false;

            // This check runs before the progress window opens, so with no qualifying rows nothing
            // is shown and false is returned.
            if (mappedItems.AvailableItems.Any(x => x.Perform && IsPicked(x)))
            {
                // The progress window is hidden further down only on normal completion; the cancel
                // paths return while it is still open.
                ProgressUtilities.ShowProgress(Localization.GetString("cElementsBatchNumbering"), true, true);

                var invalidResultMessage = new List<SimpleReportItemViewModel>();
                var okResultCount = 0;
                // Counts qualifying rows, not elements. Together with okResultCount it feeds the
                // report: with three rows run and two fully numbered, the report gets 3 total, 2
                // ok and 3 - 2 = 1 failed.
                var totalmappedItemsToRenumering = 0;
                foreach (var mapItem in mappedItems.AvailableItems)
                {
                    if (mapItem.Perform && IsPicked(mapItem))
                    {
                        // Cancellation is checked before each row, again before sort-mark
                        // numbering, and after each row.
                        if (ProgressUtilities.WasTerminatedByUser())
                        {
                            return false;
                        }

                        var smCategory = mapItem.SourceItem.Value;
                        var builtInCategory = smCategory.GetBuiltInCategory();

                        var smConfig = mapItem.MappedToItem.Value;

                        // Collects every element of the row's category from the document. For the
                        // sort-mark path this list is filtered and numbered; for the QR path only
                        // its count is used.
                        var elements = _docH.Doc.GetElementsByCategory(mapItem.SourceItem.Value);
                        // A row is counted as fully successful only when the number of numbered
                        // elements equals this count.
                        var elementsCount = elements.Count;
                        // Incremented before the configuration type is known, so a row whose
                        // configuration is neither QR nor sort-mark, or whose sort-mark parameter
                        // is missing, still counts toward the total but never toward
                        // okResultCount.
                        totalmappedItemsToRenumering++;
                        // Configurations come from two sources (see
                        // GetAvailableConfigurationVmsForCategory). A QR/barcode configuration
                        // takes this branch and anything else is tried as an SMConfig.
                        var plConfig = smConfig as QrBarcodeConfiguration;
                        if (plConfig != null)
                        {
                            // A null manager means the configuration could not be converted; the
                            // row then adds no report entries and is not counted as ok.
                            var qrBarcodeManager = _qrBarcodesDataProvider.ConvertQrBarcodeConfigToParamInfo(plConfig);
                            if (qrBarcodeManager != null)
                            {
                                List<IBimElement> resultElements = new List<IBimElement>();
                                List<IBimElement> notMismatchedElements = new List<IBimElement>();
                                List<Tuple<IBimElement, RenumberSetParameterResult>> invalidSetRenumberingParameterElements = new List<Tuple<IBimElement, RenumberSetParameterResult>>();
                                // Writes QR/barcode values to the elements cached for this
                                // built-in category and fills the three lists: numbered elements,
                                // elements failing the filter, and elements whose mark parameter
                                // could not be used.
                                qrBarcodeManager.GenerateQrBarcodes(_qrBarcodesDataProvider.CachedCategoryAndElements[builtInCategory].Elements, ref resultElements, ref notMismatchedElements, ref invalidSetRenumberingParameterElements, false);
                                // Guards the count comparison below in case the callee replaced
                                // the list with null.
                                if (resultElements == null)
                                {
                                    resultElements = new List<IBimElement>();
                                }
                                if (resultElements.Count == elementsCount)
                                {
                                    okResultCount++;
                                }
                                else
                                {
                                    // Report group title "category - configuration - parameter",
                                    // for example "Walls - Config A - Mark". Each element line
                                    // reads "Name, Id - 12345".
                                    var title = string.Format("{0} - {1} - {2}",
                                        smCategory.Name,
                                        plConfig.ConfigurationName,
                                        qrBarcodeManager.MarkParameter.NameSource);
                                    // Elements that did not match the configuration's filter get a
                                    // filter-criteria message.
                                    if (!notMismatchedElements.IsNullOrEmptyIList())
                                    {
                                        foreach (var item in notMismatchedElements)
                                        {
                                            var mess = Localization.GetString("messageDoesNotMeetsFilterCriteria");
                                            var simpleMess = new SimpleReportItemViewModel(title,
                                                                                           string.Format("{0}, Id - {1}", item.E.Name, item.E.Id.IntegerValue),
                                                                                           mess);
                                            invalidResultMessage.Add(simpleMess);
                                        }
                                    }
                                    if (!invalidSetRenumberingParameterElements.IsNullOrEmptyIList())
                                    {
                                        foreach (var item in invalidSetRenumberingParameterElements)
                                        {
                                            var mess = Localization.GetString("messageRenumberingParameterWasNotFound");
                                            // A Fail result means the parameter exists but setting
                                            // it failed; any other result is reported as the
                                            // parameter not being found.
                                            if (item.Item2 == RenumberSetParameterResult.Fail)
                                            {
                                                mess = Localization.GetString("messageRenumberingParameterWasNotSet");
                                            }
                                            var simpleMess = new SimpleReportItemViewModel(title,
                                                                                           string.Format("{0}, Id - {1}", item.Item1.E.Name, item.Item1.E.Id.IntegerValue),
                                                                                           mess);
                                            invalidResultMessage.Add(simpleMess);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Configurations of other types fall through with no action apart from
                            // the cancellation check below.
                            if (smConfig is SMConfig cfg)
                            {
                                // Binds the configuration to the current document before its
                                // numbering type and parameters are set up.
                                cfg.SetData(_docH);
                                // The numbering mode is chosen by category id: ids -2001320 and
                                // -2001330 use structural subnumbering and marking, id -2000011
                                // uses wall subnumbering and marking, and every other category
                                // uses standard numbering.
                                if (smCategory.Id.IntegerValue == -2001320 | smCategory.Id.IntegerValue == -2001330)
                                {
                                    cfg.NumberingType = SMNumberingType.StructuralSubnumberingAndMarking;
                                }
                                else if (smCategory.Id.IntegerValue == -2000011)
                                {
                                    cfg.NumberingType = SMNumberingType.WallSubnumberingAndMarking;
                                }
                                else
                                {
                                    cfg.NumberingType = SMNumberingType.Standard;
                                }

                                if (ProgressUtilities.WasTerminatedByUser())
                                {
                                    return false;
                                }

                                // For category id -2000011, elements without phases are removed
                                // before numbering.
                                if (!elements.IsNullOrEmptyIList())
                                {
                                    if (mapItem.SourceItem.Value.Id.IntegerValue == -2000011)
                                    {
                                        elements.RemoveAll(x => !x.HasPhases());
                                    }
                                }

                                if (!elements.IsNullOrEmptyIList())
                                {
                                    // The configuration's parameters are collected from the
                                    // elements about to be numbered.
                                    // FixAndRemoveNonAvailableParams then adjusts the
                                    // configuration against that set, so both calls need the
                                    // filtered element list.
                                    var smParams = SMParameterAnalizer.CollectParameters(cfg, elements);

                                    // Sort-by-lines is switched on for every batch run, whatever
                                    // the stored configuration says.
                                    cfg.SetSortByLines(true);
                                    cfg.FixAndRemoveNonAvailableParams(smParams);

                                    // Without an existing sort-mark parameter the row is skipped
                                    // silently: it adds no report entries and is not counted as
                                    // ok.
                                    if (cfg.PredefinedParameters.ParameterSortMark.Exists)
                                    {
                                        ProgressUtilities.SetComment(string.Format(Localization.GetString("messageNumberingElementsOfCategoryByConfig"), mapItem.SourceItem.Value.Name, mapItem.MappedToItem.Name), false);

                                        List<Element> resultElements = new List<Element>();
                                        List<Element> notMismatchedElements = new List<Element>();
                                        List<Tuple<Element, RenumberSetParameterResult>> invalidSetRenumberingParameterElements = new List<Tuple<Element, RenumberSetParameterResult>>();

                                        // Sorts and marks the elements by the configuration,
                                        // filling the same three result lists as the QR path.
                                        SMNumbering.SortMarkElements(
                                        _docH,
                                        elements,
                                        cfg,
                                        ref resultElements,
                                        ref notMismatchedElements,
                                        ref invalidSetRenumberingParameterElements);
                                        if (resultElements == null)
                                        {
                                            resultElements = new List<Element>();
                                        }
                                        // A partial result produces report entries only for the
                                        // elements listed as filtered out or failed, not for every
                                        // element that was missed.
                                        if (resultElements.Count == elementsCount)
                                        {
                                            okResultCount++;
                                        }
                                        else
                                        {
                                            // Same title format as the QR path, except that the
                                            // third part is the display name of the configuration
                                            // parameter.
                                            var title = string.Format("{0} - {1} - {2}",
                                                smCategory.Name,
                                                cfg.ConfigurationName,
                                                cfg.ConfigurationParameter.DisplayName);
                                            if (!notMismatchedElements.IsNullOrEmptyIList())
                                            {
                                                foreach (var item in notMismatchedElements)
                                                {
                                                    var mess = Localization.GetString("messageDoesNotMeetsFilterCriteria");
                                                    var simpleMess = new SimpleReportItemViewModel(title,
                                                                                                   string.Format("{0}, Id - {1}", item.Name, item.Id.IntegerValue),
                                                                                                   mess);
                                                    invalidResultMessage.Add(simpleMess);
                                                }
                                            }
                                            if (!invalidSetRenumberingParameterElements.IsNullOrEmptyIList())
                                            {
                                                foreach (var item in invalidSetRenumberingParameterElements)
                                                {
                                                    var mess = Localization.GetString("messageRenumberingParameterWasNotFound");
                                                    if (item.Item2 == RenumberSetParameterResult.Fail)
                                                    {
                                                        mess = Localization.GetString("messageRenumberingParameterWasNotSet");
                                                    }
                                                    var simpleMess = new SimpleReportItemViewModel(title,
                                                                                                   string.Format("{0}, Id - {1}", item.Item1.Name, item.Item1.Id.IntegerValue),
                                                                                                   mess);
                                                    invalidResultMessage.Add(simpleMess);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Checked after each row, so a cancel during one category stops before the
                        // next category starts.
                        if (ProgressUtilities.WasTerminatedByUser())
                        {
                            return false;
                        }
                    }
                }
                // Reached only without cancellation. The progress window is closed before any
                // report or message box appears.
                ProgressUtilities.Hide(false);
                // The report appears only when at least one element-level problem was recorded.
                // Rows that failed without element entries, as described above, therefore still
                // end in the success message.
                if (!invalidResultMessage.IsNullOrEmptyIList())
                {
                    ProcessedElementsWithWarningsReportView view = new ProcessedElementsWithWarningsReportView();
                    view.Title = Localization.GetString("cElementsBatchNumbering");
                    // The three null arguments and the empty string are passed positionally to the
                    // report view model; the row counts and the collected messages fill the
                    // remaining arguments.
                    ProcessedElementsWithWarningsReportViewModel ofVm = new ProcessedElementsWithWarningsReportViewModel(Localization.GetString("labelElementsRenumberingResult", "Elements renumbering result"),
                                                                                                                         null,
                                                                                                                         null,
                                                                                                                         null,
                                                                                                                         totalmappedItemsToRenumering,
                                                                                                                         okResultCount,
                                                                                                                         totalmappedItemsToRenumering - okResultCount,
                                                                                                                         "",
                                                                                                                         invalidResultMessage);
                    view.DataContext = ofVm;
                    view.ShowDialog();
                }
                else
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageAllElementsWereSuccessfullyRenumbered"), MessageBoxIcon.Information);
                }
                // True means numbering ran to the end, even if the report lists problems.
                isRun = true;
            }

            return isRun;
        }

        /// <summary>
        /// Shows the mapping dialog modally and numbers the mapped rows only when the dialog
        /// returns true. A cancelled dialog or any exception returns false.
        /// </summary>
        public bool ShowConfig(BitmapImage windowIcon = null)
        {
            var res = false;
            try
            {
                _categoriesProvider = new CategoriesByModelElementsProvider(_docH);
                var eventAggregator = new EventAggregator();
                var repositoryVm = ConstructRepositoryManager(eventAggregator, true);

                // The three delegates let the view model load categories, turn a stored batch
                // configuration into rows, and turn rows back into a storable configuration.
                var mainVm = new MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration>(eventAggregator,
                                                                                                                       _docH,
                                                                                                                       repositoryVm,
                                                                                                                       MapViewOnLoad,
                                                                                                                       ConvertConfigToVM,
                                                                                                                       CollectConfiguration);
                var view = new ItemsMappingDgvWithRepositoryView(true, windowIcon);

                mainVm.Close += view.CloseView;
                view.DataContext = mainVm;
                view.Title = Localization.GetString("cElementsBatchNumbering");
                // ShowDialog returns a nullable bool; a null result is treated like false.
                var viewResult = view.ShowDialog();
                if (viewResult.GetValueOrDefault())
                {
                    // MappingVm holds the rows as the user left them when the dialog closed.
                    res = DoBatchNumbering(mainVm.MappingVm);
                }
            }
            catch (Exception)
            {
            }

            return res;
        }

        /// <summary>
        /// Looks up a stored batch configuration first by GUID, then by configuration name, and
        /// returns its rows. Without a match, or with an empty name, the passed-in mappedToRun
        /// value is returned unchanged.
        /// </summary>
        private MapToItemsViewModel<Category, IConfiguration> GetMappedItemsForWoodFramingCLT(string goForConfigNameOrGUID, RepositoryManager<ElementsBatchNumeringConfiguration> repositoryVm, MapToItemsViewModel<Category, IConfiguration> mappedToRun)
        {
            if (!string.IsNullOrEmpty(goForConfigNameOrGUID))
            {
                // Init runs here so that AvailableConfigurations is filled before the search.
                repositoryVm.Init();

                if (repositoryVm.AvailableConfigurations != null)
                {
                    // A GUID match wins: if one configuration's GUID equals another's name, the
                    // GUID match is used.
                    var deserConfig = repositoryVm.AvailableConfigurations.FirstOrDefault(x => x.Item.GUID == goForConfigNameOrGUID);
                    if (deserConfig == null)
                    {
                        deserConfig = repositoryVm.AvailableConfigurations.FirstOrDefault(x => x.Item.ConfigurationName == goForConfigNameOrGUID);
                    }
                    if (deserConfig != null)
                    {
                        // Must run before ConvertConfigToVM, which looks up categories and their
                        // configurations in the lookups this call fills.
                        MapViewOnLoad();

                        mappedToRun = ConvertConfigToVM(deserConfig.Item);
                    }
                }
            }

            return mappedToRun;
        }

        /// <summary>
        /// Uses the CLT-specific view model only when the sub-product setting
        /// "ApplicationData_SubProductDOC2" equals "CLT" and no configuration name was given;
        /// otherwise the standard view model is built with the same arguments.
        /// </summary>
        private MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration> GetMainVmForWoodFramingCLT(string goForConfigNameOrGUID, IEventAggregator eventAggregator, RepositoryManager<ElementsBatchNumeringConfiguration> repositoryVm, ItemsMappingDgvWithRepositoryView view)
        {
            MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration> mainVm;
            if (AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2", "") == "CLT" && goForConfigNameOrGUID is null)
            {
                var mainVm2 = new BatchNumberingDataContextForCLT(eventAggregator,
                                                      _docH,
                                                      repositoryVm,
                                                      MapViewOnLoad,
                                                      ConvertConfigToVM,
                                                      CollectConfiguration);

                // Init reports whether existing CLT configurations were set up. On false, default
                // configurations are created once the view has loaded.
                var initiated = mainVm2.Init();
                if (!initiated)
                {
                    view.Loaded += (sender, e) => mainVm2.CreateDefaultConfigs();
                }
                // The CLT configurations are saved whenever the view closes, whatever the dialog
                // result.
                view.Closed += (sender, e) => mainVm2.SaveCLTConfigsOnClose();

                mainVm = mainVm2;
            }
            else
            {
                mainVm = new MapToItemMainViewModel<ElementsBatchNumeringConfiguration, Category, IConfiguration>(eventAggregator,
                                                                                                   _docH,
                                                                                                   repositoryVm,
                                                                                                   MapViewOnLoad,
                                                                                                   ConvertConfigToVM,
                                                                                                   CollectConfiguration);
            }

            return mainVm;
        }

        /// <summary>
        /// Builds and initializes the repository manager that lists, loads and saves batch
        /// configurations as XML files in one folder.
        /// </summary>
        public static RepositoryManager<ElementsBatchNumeringConfiguration> ConstructRepositoryManager(IEventAggregator eventAggregator, bool useEventForSaving)
        {
            // Folder selection: start from the general configurations folder, or the framing
            // settings path for wood framing CLT or smart documentation. Then append the
            // "ApplicationData_SubProductDOC2CLT" value as a subfolder when it is set, and finally
            // "BatchConfigurations".
            var tPath = ConfigurePathsUtils.GetConfigurationsFolderPath();
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                tPath = FramingConfigurationPathConfigUtils.GetPathSettings();
            }
            var doc2sub = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2CLT", "");
            if (!string.IsNullOrEmpty(doc2sub))
            {
                tPath = Path.Combine(tPath, doc2sub);
            }
            // With a sub-product value S set, the final path is <base>\S\BatchConfigurations;
            // without it, the path is <base>\BatchConfigurations.
            tPath = Path.Combine(tPath, "BatchConfigurations");

            // The same directory repository instance serves as both the current-configuration
            // store and the current directory repository, so both point at tPath.
            IDirectoryRepository<ElementsBatchNumeringConfiguration> configurableConfigsRepo = new XmlDirectoryRepository<ElementsBatchNumeringConfiguration>(tPath, new XmlFullReaderFactory<ElementsBatchNumeringConfiguration>());

            var configsReaderFactory = new XmlRepositoryFullReaderFactory<ElementsBatchNumeringConfiguration>();

            // Lists the configuration files found in tPath for the manager to offer.
            IProviderAsync<List<DeserializedObjectFromFile<ElementsBatchNumeringConfiguration>>> availableConfigsProvider = new AvailableConfigsProvider<ElementsBatchNumeringConfiguration>(tPath, configsReaderFactory, true);

            CurrentRepositoryProvider<ElementsBatchNumeringConfiguration> provider = new CurrentRepositoryProvider<ElementsBatchNumeringConfiguration>(configurableConfigsRepo,
                                                                                       new XmlRepositoryFullReaderFactory<CurrentRepository>());

            // New batch configurations are created by DefaultBatchNumberingConfigFactory, and
            // empty ones are detected by the generic empty-configs checker.
            var repositoryVm = new RepositoryManager<ElementsBatchNumeringConfiguration>(tPath,
                                                currentConfigProvider: provider,
                                                availableConfigsProvider: availableConfigsProvider,
                                                availableConfigsChecker: new GenericEmptyConfigsChecker<ElementsBatchNumeringConfiguration>(),
                                                defaultRepProvider: new DefaultBatchNumberingConfigFactory(),
                                                currentDirectoryRepository: configurableConfigsRepo,
                                                fileRepFactory: configsReaderFactory,
                                                eventAggregator: eventAggregator,
                                                useEventForSaving: useEventForSaving);
            // Initialize is called before returning, so callers receive a ready manager.
            // GetMappedItemsForWoodFramingCLT still calls Init before it searches.
            repositoryVm.Initialize();
            return repositoryVm;
        }

        /// <summary>
        /// Turns the current rows into a new batch configuration of (Perform, category integer id,
        /// configuration GUID) items, keeps the identity of the current configuration, and makes
        /// the result the new current configuration.
        /// </summary>
        public ElementsBatchNumeringConfiguration CollectConfiguration(MapToItemsViewModel<Category, IConfiguration> mappingVm)
        {
            // When nothing has been loaded yet, the identity comes from a freshly built default
            // configuration.
            if (_currentBatchNumberingConfig == null)
            {
                _currentBatchNumberingConfig = new DefaultBatchNumberingConfigFactory().Construct();
            }

            // A new object is built instead of editing the current one, so the previous
            // configuration's item list is never changed in place.
            ElementsBatchNumeringConfiguration toCollect = new ElementsBatchNumeringConfiguration();
            try
            {
                // A row with no category or configuration picked (for example a freshly added one)
                // is left out. The rows after it are kept.
                foreach (var item in mappingVm.AvailableItems)
                {
                    if (!IsPicked(item))
                    {
                        continue;
                    }

                    // The category is stored by its integer id and the configuration by its GUID;
                    // ConvertConfigToVM matches on these same two keys.
                    var spItem = new CategoryBatchNumeringConfiguration()
                    {
                        Perform = item.Perform,
                        CategoryId = item.SourceItem.Value.Id.IntegerValue,
                        ConfigurationGuid = item.MappedToItem.Value.GUID,
                    };
                    toCollect.BatchNumberingConfigItems.Add(spItem);
                }
            }
            catch { }
            // If the loop above threw part-way, the items collected so far are kept and the
            // identity is still copied.
            toCollect.ConfigurationName = _currentBatchNumberingConfig.ConfigurationName;
            toCollect.GUID = _currentBatchNumberingConfig.GUID;
            toCollect.IsPedefinedConfig = _currentBatchNumberingConfig.IsPedefinedConfig;
            // Later collections copy their identity from this object, so name and GUID carry
            // forward from one save to the next.
            _currentBatchNumberingConfig = toCollect;

            return toCollect;
        }

        /// <summary>
        /// Rebuilds rows from a stored batch configuration using the lookups filled by
        /// MapViewOnLoad. Items whose category is not loaded, or whose category has no
        /// configurations, are dropped. A failure on one item drops only that item.
        /// </summary>
        public MapToItemsViewModel<Category, IConfiguration> ConvertConfigToVM(ElementsBatchNumeringConfiguration config)
        {
            // Set even when config is null, which clears the current configuration so the next
            // CollectConfiguration falls back to the default identity.
            _currentBatchNumberingConfig = config;

            var mappingList = new List<MapToItemViewModel<Category, IConfiguration>>();
            try
            {
                // True only when config is not null and its item list has entries. A null config
                // makes the left side null, and null == true is false.
                if (!config?.BatchNumberingConfigItems.IsNullOrEmptyIList() == true)
                {
                    foreach (var batchItem in config.BatchNumberingConfigItems)
                    {
                        try
                        {
                            // Requires MapViewOnLoad to have filled _categoriesVms; while it is
                            // null this lookup throws, and each item is dropped by the inner
                            // catch.
                            if (_categoriesVms.Any(c => c.Value.Id.IntegerValue == batchItem.CategoryId))
                            {
                                var catVm = _categoriesVms.Find(c => c.Value.Id.IntegerValue == batchItem.CategoryId);

                                // catVm.Id is the category integer id as a string, the same key
                                // that MapViewOnLoad used for _categoriesConfigurations.
                                if (_categoriesConfigurations.ContainsKey(catVm.Id) && !_categoriesConfigurations[catVm.Id].IsNullOrEmptyIList())
                                {
                                    DisplayModel<IConfiguration> confVm = _categoriesConfigurations[catVm.Id].Find(x => x.Id == batchItem.ConfigurationGuid);

                                    // When the stored GUID is no longer offered, the category
                                    // repository's default configuration is tried next, but only
                                    // if that default is among the offered ones.
                                    if (confVm == null)
                                    {
                                        var repository = _smConfigsRepositoryProvider.Provide(catVm.Value);
                                        var defConfg = repository.GetDefaultConfig();
                                        if (_categoriesConfigurations[catVm.Id].Any(x => x.Value.GUID == defConfg.Item.GUID))
                                        {
                                            confVm = _categoriesConfigurations[catVm.Id].Find(x => x.Id == defConfg.Item.GUID);
                                        }
                                    }
                                    // Last fallback: the first offered configuration. The list is
                                    // known to be non-empty here, so a row always gets a
                                    // configuration.
                                    if (confVm == null)
                                    {
                                        confVm = _categoriesConfigurations[catVm.Id].FirstOrDefault();
                                    }

                                    // Each row receives the shared lookups so that its category
                                    // and configuration pickers list the same choices.
                                    var mappingVm = new MapToItemViewModel<Category, IConfiguration>(_categoriesConfigurations,
                                                                                                      _categoriesVms,
                                                                                                      catVm,
                                                                                                      confVm)
                                    {
                                        Perform = batchItem.Perform,
                                    };
                                    mappingList.Add(mappingVm);
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception)
            {
            }

            // AddNewItem is passed as the factory for rows the user adds; the column headers come
            // from localization.
            var mapVm = new MapToItemsViewModel<Category, IConfiguration>(mappingList,
                                AddNewItem,
                                Localization.GetString("labelCategory"),
                                Localization.GetString("labelSortMarkConfiguration"),
                                "");

            return mapVm;
        }

        /// <summary>
        /// Fills _categoriesVms and _categoriesConfigurations with categories that are present in
        /// the model, not excluded, have a configuration folder, and offer at least one usable
        /// configuration.
        /// </summary>
        public void MapViewOnLoad()
        {
            // The folder location depends on the document's display unit system.
            var activeConfigurationPath = Core.Core.GetActiveConfigurationsLocation(_docH.DisplayUnitSystem);

            // When no categories are found, both lookups keep their earlier contents.
            var cats = _categoriesProvider.Provide().ToList();
            if (!cats.IsNullOrEmptyIList())
            {
                // Categories whose integer id is in the excluded list are dropped.
                cats.RemoveAll(c => Core.Core.GetExcludedCategoryIds().Any(x => x == c.Id.IntegerValue));
                // A category is kept only if a folder named after its built-in category exists
                // under the active configurations location.
                cats.RemoveAll(c => !InputOutputUtilities.DirectoryExists(Path.Combine(activeConfigurationPath, c.GetBuiltInCategory().ToString())));
                // Sorted by name so the category picker lists categories alphabetically.
                cats = cats.OrderBy(x => x.Name).ToList();

                if (!cats.IsNullOrEmptyIList())
                {
                    // A new list is created only when at least one category survived the filters,
                    // so an empty result leaves the earlier list, or null, in place.
                    _categoriesVms = new List<DisplayModel<Category>>();

                    foreach (var category in cats)
                    {
                        var configsVms = GetAvailableConfigurationVmsForCategory(category);

                        // A category with no usable configuration is left out of both lookups, so
                        // it can never be chosen in a row.
                        if (!configsVms.IsNullOrEmptyIList())
                        {
                            // The same string key goes into both lookups; ConvertConfigToVM
                            // depends on this pairing.
                            _categoriesVms.Add(new DisplayModel<Category>(category.Id.IntegerValue.ToString(), category.Name, category));
                            _categoriesConfigurations.Add(category.Id.IntegerValue.ToString(), configsVms);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the selectable configurations for one category from two sources: sort-mark
        /// configurations first, then QR/barcode configurations. Each source runs in its own try
        /// block, so a failure in one still returns whatever the other produced.
        /// </summary>
        private List<DisplayModel<IConfiguration>> GetAvailableConfigurationVmsForCategory(Category cat)
        {
            var configurationsVms = new List<DisplayModel<IConfiguration>>();

            // Sort-mark configurations are kept only with a non-blank GUID other than "-1" and a
            // configuration parameter set.
            try
            {
                var repository = _smConfigsRepositoryProvider.Provide(cat);
                if (repository.Configurations != null)
                {
                    if (repository.Configurations.Any(x => x.Item.ConfigurationParameter != null))
                    {
                        var configs = repository.Configurations.Select(x => x.Item).ToList();

                        // The GUID becomes the display model Id, which ConvertConfigToVM and
                        // CollectConfiguration use to match stored items.
                        configs.RemoveAll(x => string.IsNullOrWhiteSpace(x.GUID) || x.GUID == "-1" || x.ConfigurationParameter == null);
                        if (!configs.IsNullOrEmptyIList())
                        {
                            foreach (var config in configs)
                            {
                                var configVm = new DisplayModel<IConfiguration>(config.GUID, config.ConfigurationName, config);
                                configurationsVms.Add(configVm);
                            }
                        }
                    }
                }
            }
            catch { }

            // QR/barcode configurations use the same GUID rule but require a mark parameter
            // instead of a configuration parameter.
            try
            {
                // The lookup is keyed by the display unit system and the built-in category name,
                // as with the sort-mark folders.
                var qrBarcConfigs = QrBarcodeConfiguration.GetAllConfigurations(_docH.DisplayUnitSystem, cat.GetBuiltInCategory().ToString())?.Result;
                if (!qrBarcConfigs.IsNullOrEmptyIList())
                {
                    if (qrBarcConfigs.Any(x => x.MarkParameter is not null))
                    {
                        qrBarcConfigs.RemoveAll(x => string.IsNullOrWhiteSpace(x.GUID) || x.GUID == "-1" || x.MarkParameter is null);
                        if (!qrBarcConfigs.IsNullOrEmptyIList())
                        {
                            foreach (var plConfig in qrBarcConfigs)
                            {
                                // These are added after the sort-mark entries, so the first-entry
                                // fallback in ConvertConfigToVM picks a sort-mark configuration
                                // whenever one exists.
                                var configVm = new DisplayModel<IConfiguration>(plConfig.GUID, plConfig.ConfigurationName, plConfig);
                                configurationsVms.Add(configVm);
                            }
                        }
                    }
                }
            }
            catch { }

            // May be empty; MapViewOnLoad then leaves the category out.
            return configurationsVms;
        }

        /// <summary>
        /// Creates a blank row with the shared lookups and no selection. It returns null while no
        /// categories are loaded, and an exception while building the row also yields null.
        /// </summary>
        public MapToItemViewModel<Category, IConfiguration> AddNewItem()
        {
            MapToItemViewModel<Category, IConfiguration> newItem = null;
            try
            {
                if (_categoriesVms != null)
                {
                    // Both selections start as null, so IsPicked is false until the user picks a
                    // category and a configuration.
                    newItem = new MapToItemViewModel<Category, IConfiguration>(_categoriesConfigurations, _categoriesVms, null, null);
                }
            }
            catch { }

            return newItem;
        }
    }
}
