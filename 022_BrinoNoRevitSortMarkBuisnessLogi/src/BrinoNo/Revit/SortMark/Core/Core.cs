/*
 * Runs one sort-mark command per call inside a model transaction. Callers set the static UiApp and
 * TransactionGroupName and the instance Action, then call Start, which hands StartWithProtection
 * to the licensing manager; that path leads to StartProtected. StartProtected prepares culture,
 * language and app-domain settings, opens a transaction group and a transaction on the active
 * document, and dispatches on Action to one command method. Each command method returns a Result,
 * and only Succeeded keeps the changes: the transaction is committed and the group assimilated,
 * otherwise both are rolled back. Most commands collect a single category, its elements and a
 * target parameter through the shared helpers GetCategoriesData and
 * ToolStripMenuItemSortMarkGetData before changing anything.
 */
#region   Using directives et Namespace
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using Ac.Mui.Utils;
using Ac.ProgressBar;
using BrinoNo.CollectionExtensions;
using BrinoNo.CommonControls;
using BrinoNo.CommonControls.DTO;
using BrinoNo.CommonControls.Services;
using BrinoNo.CommonControls.UI.DialogService;
using BrinoNo.CommonControls.UI.GetValueViews;
using BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using BrinoNo.Common.Excecutors.Implementations;
using BrinoNo.Common.Filtering.Implementations.Filters.ElementFilters;
using BrinoNo.Common.Model;
using BrinoNo.Common.UI;
using BrinoNo.Common.ValueProviders.Implementations.ElementValues;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.ExtensibleStorageUtils;
using BrinoNo.ElementUtils.SelectionFilter;
using BrinoNo.Global;
using BrinoNo.ModalContentPresenter;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.Extentions.BID;
using BrinoNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using BrinoNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateCoordinates;
using BrinoNo.Revit.Extentions.Common.Controls.SortGrids;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.WPFStyles.Base;
using Prism.Events;
using BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering;
using BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering.Persistance;
using BrinoNo.Revit.SortMark.BuisnessLogic.HelperClasses;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Providers;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.ViewModels;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Views;
using BrinoNo.Revit.SortMark.BuisnessLogic.Providers;
using BrinoNo.Revit.SortMark.BuisnessLogic.QrBarcode;
using BrinoNo.Revit.SortMark.BuisnessLogic.UI.ViewModels;
using BrinoNo.Revit.SortMark.BuisnessLogic.UI.Views;
using BrinoNo.Revit.SortMark.Commands;
using BrinoNo.Revit.SortMark.Dto;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.Utilities;
using BrinoNo.Utilities.AppDomainUtils;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.BimCore.Services.ElementFilterProviders;

#endregion Using directives et Namespace


namespace BrinoNo.Revit.SortMark.Core
{
    /// <summary>
    /// Holds the state of one command run. The static fields are shared by every instance and by
    /// the static location helpers. Action selects the command, and Result reports its outcome once
    /// StartProtected returns.
    /// </summary>
    internal  class Core
    {

        #region Variables

        /// <summary>
        /// The one-by-one marking window while it is open. SortElementsByMarkOneByOne checks it so
        /// a second run brings this window forward instead of opening another. The Closed handler
        /// sets it back to null.
        /// </summary>
        private Window _win;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Optional executor supplied from outside. When it is null, SortElementsByMarkOneByOne
        /// builds a new ActionExecutor from the UI application and passes it to the marking view
        /// model.
        /// </summary>
        public ActionExecutor ActionExecutor {get; set;} = null;

        /// <summary>
        /// Optional helper kept across runs. When it is set, each new marking window is registered
        /// with it through SetWindow. When it is null, a new helper is constructed for that window.
        /// </summary>
        public  ModlessWindowDocumentChangingHelper ModlesChangingHelper { get; set; } = null;


        #endregion Properties

        #region Static Public Variables

        /// <summary>
        /// Used as the name of both the transaction group and the inner transaction, as the active
        /// function in ConfigAppDomain, as the title of the elevation and coordinate pickers, and
        /// as an argument to the grid and swing writers. It is static, so it must be set before
        /// Start.
        /// </summary>
        public static  string TransactionGroupName;
        /// <summary>
        /// Read by every command method and by the static GetActiveConfigurationsLocation. Its
        /// ActiveUIDocument must be non-null when StartProtected runs, because the transaction is
        /// opened on that document.
        /// </summary>
        public static  UIApplication UiApp;

        #endregion Static Public Variables

        #region Public Variables

        /// <summary>
        /// Command key matched by the switch in StartProtected. A key that no case matches runs
        /// nothing, so Result stays Failed and the transaction and group are rolled back.
        /// </summary>
        public  string Action;
        //TransactionGroup
        public Document Doc;
        /// <summary>
        /// Set back to Failed at the start of each StartProtected. Only the value Succeeded leads
        /// to a commit and an assimilated group.
        /// </summary>
        public  Result Result = Result.Failed;

        #endregion Public Variables

        #region Private Variables

        /// <summary>
        /// Opened in StartProtected before the command runs. Closed there afterwards, by Assimilate
        /// or by RollBack depending on Result.
        /// </summary>
        private TransactionGroup _transactionGroup;
        /// <summary>
        /// Started inside the group with the same name. Command methods write into it while it is
        /// open. StartProtected commits or rolls it back only if it is still in the Started state.
        /// </summary>
        private Transaction _transaction;

        #endregion Private Variables

        #region Private Methods

        /// <summary>
        /// Writes generated codes into an image parameter of one category's elements. The steps
        /// are: reject a mixed-category selection, resolve the category, collect its elements and
        /// parameters, let the user pick the target image parameter, edit a configuration in a
        /// modal window, then generate. It returns Succeeded only when GenerateQrBarcodes reports
        /// true. Any exception is written to debug output and leaves the result Cancelled.
        /// </summary>
        private  async Task<Result> GenerateQrBarcodeForElements()
        {
            // Stays Cancelled on every early exit and whenever the dialog is dismissed.
            Result result = Result.Cancelled;

            try
            {
                //Check if multiple categories are selected
                if (SelectionUtils.IsMultipleCategoriesSelected(UiApp))
                {
                    UtilitiesSM.ShowMessage("messageBoxMultipleCategoriesSelected");
                    return Result.Cancelled;
                }
                // A single container wraps the UI application and is passed to the data provider,
                // the parameter provider and the view model.
                DocumentContainer docH = new DocumentContainer(UiApp);
                QrBarcodeDataProvider dataProvider = new QrBarcodeDataProvider(docH);
                var bic = dataProvider.GetCategory(docH);
                // INVALID means no category could be resolved, so there is nothing to generate
                // for.
                if (bic == BuiltInCategory.INVALID) return Result.Cancelled;
                //Collect category elements and parameters
                var categoryData = dataProvider.CollectDataForCategory(bic, true);
                if (categoryData == null) return Result.Cancelled;
                // FindAll returns a new list, so categoryData.Parameters still holds every
                // parameter. Only image-reference parameters can receive a generated code, so the
                // command stops when the category has none.
                List<ParamInfo> imageParameters = categoryData.Parameters.FindAll(x => x.Type == SpecTypeId.Reference.Image);
                if (!imageParameters.Any()) return Result.Cancelled;
                // Saved configurations are keyed by the document's unit system and the category
                // name. GetAwaiter().GetResult() blocks until they are loaded.
                var categoryConfigs = QrBarcodeConfiguration.GetAllConfigurations(docH.DisplayUnitSystem,
                categoryData.Bic.ToString()).GetAwaiter().GetResult();
                // The flag is true only when some saved configuration has a MarkParameter whose
                // Guid matches one of the category's image parameters. For example, if two
                // configurations exist but both point at text parameters, false is passed.
                List<DisplayModel<ParamInfo>> qrBarcodeParameterVms = dataProvider.CollectWriteToParameters(imageParameters,
                categoryConfigs != null && categoryConfigs.Any(config => config.MarkParameter != null && imageParameters.Any(p => p.Guid == config.MarkParameter.Guid)));
                ISimpleListSelectionProvider<ParamInfo> sortMarkParameterProvider = new WriteToParameterProvider(docH, categoryData.Cat, categoryData.Elements, qrBarcodeParameterVms, SpecTypeId.Reference.Image);

                // The user's choice of target parameter. A null result means the choice was
                // cancelled.
                ParamInfo qrBarcodeParameter = sortMarkParameterProvider.Provide();

                if (qrBarcodeParameter == null) { return Result.Cancelled; }

                // For any parameter other than the by-configuration entry, the parameter list is
                // rebuilt from the elements with CollectParameters. This replaces the list that
                // CollectDataForCategory returned before the view model receives it.
                if (qrBarcodeParameter.Guid != AdditionalCalculatedParamInfoUtils.ByConfigParamGuid)
                {
                    categoryData.Parameters = dataProvider.CollectParameters(categoryData.Elements);
                }

                // The same aggregator instance is passed to the repository manager and to the view
                // model, so both share its events.
                IEventAggregator eventAggregator = new EventAggregator();

                // The repository is scoped by unit system and category name. It also receives the
                // chosen parameter's Guid and source name as its entry.
                RepositoryManager<QrBarcodeConfiguration> repositoryManager = QrBarcodeConfiguration.
                               ConstructRepositoryManager(docH.DisplayUnitSystem, bic.ToString(), eventAggregator,
                               new EntryGuidAndName() { Guid = qrBarcodeParameter.Guid, Name = qrBarcodeParameter.NameSource });

                QrBarcodeMainViewModel vm = new QrBarcodeMainViewModel(docH, repositoryManager, eventAggregator, categoryData.Cat,
                        qrBarcodeParameter, categoryData.Parameters, sortMarkParameterProvider, categoryData.AvailableTypeFilters);

                SortMarkQrBarcodeMainView view = new SortMarkQrBarcodeMainView(true);
                // Window size and position are bound to a settings file named after this dialog.
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(view, "QrWindowSettings.xml");
                view.Title = Localization.GetString("cQrBarcodeGenerator") + " - " + categoryData.Cat.Name;
                // The view model's Close event closes the view, which ends ShowDialog.
                vm.Close += view.CloseView;
                view.DataContext = vm;
                // A null dialog result counts as false through GetValueOrDefault, so only an
                // explicit true goes on to generation.
                if (view.ShowDialog().GetValueOrDefault())
                {
                    QrBarcodeConfiguration config = vm.CurrentConfig;
                    // The confirmed configuration is converted into a marking object. When the
                    // conversion returns null, the result stays Cancelled.
                    var markingM = dataProvider.ConvertQrBarcodeConfigToParamInfo(config);
                    if (markingM != null)
                    {
                        if (markingM.GenerateQrBarcodes(categoryData.Elements))
                        {
                            result = Result.Succeeded;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            return result;
        }


        private Result SortWallsBySelectionInDirection()
        {
            try
            {


            }
            catch
            {
                // ignored
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Opens the modeless one-by-one marking window for the category of one picked element. It
        /// loads the configurations available for that element, builds element and marker providers
        /// that share one schema value provider, then shows the window and returns at once. Because
        /// Show does not block, StartProtected finishes the transaction and group straight away.
        /// Anything done later in the window happens after this run's group has closed.
        /// </summary>
        private Result SortElementsByMarkOneByOne()
        {
            try
            {
                // A window from an earlier run is still open, so it is brought into view and no
                // new window is built.
                if (_win != null)
                {
                    _win.BringIntoView();
                    return Result.Succeeded;
                }

                //simple initialization for other classes how need access to Live element (Window).
                AcModalContentPresenterHack modalContentPresenterHack = new AcModalContentPresenterHack();

                var ducneiner = new DocumentContainer(UiApp);
                UIDocument uidoc = ducneiner.UiApp.ActiveUIDocument;
                Document doc = uidoc.Document;

                ISelectionFilter selFilter = new SelectionFilterByCategory(new List<int>() { -2000220 }); //=Grids
                // The pick is limited by the category filter above. A cancelled pick returns null,
                // which ends the command as Cancelled.
                Element element = SelectionUtils.PromptUserToSelectInModel(ducneiner.UiApp, ObjectType.Element, selFilter, Localization.GetString("messagePleaseSelectElementForMarking"));

                if (element == null) return Result.Cancelled;

                //Get possible current configurations for selected element
                SMOneByOneElementNumberSchemaProvider valProvider = new SMOneByOneElementNumberSchemaProvider();
                SMConfigsRepositoryProvider repProvider = new SMConfigsRepositoryProvider(ducneiner);
                SMConfigsWithLastNumberForCategoryProvider configProvider = new SMConfigsWithLastNumberForCategoryProvider(ducneiner, repProvider, valProvider);
                // The providers share one document container and one value provider. The result
                // carries the current configuration and the configurations available for the
                // picked element.
                var configRes = configProvider.Provide(element);

                // Without at least one available configuration the window has nothing to number
                // with, so the command stops.
                if (CollectionUtils.IsNullOrEmptyIList(configRes?.AvailabelConfigs)) return Result.Cancelled;

                // Supplies the non-type elements of the picked element's category, filtered by the
                // value provider's HasInfo predicate. For example, picking a grid yields only the
                // grids for which HasInfo is true.
                IProvider<IEnumerable<Element>> elProvider = new ElementsProviderByElementFilerProvider(ducneiner,
                                                                            new CategoryNotTypeElementsFilterProvider().Provide(new List<BuiltInCategory>() { (BuiltInCategory)element.Category.Id.IntegerValue }),
                                                                            new ElementPredicateFilter(valProvider.Provide().HasInfo));
                MarkedElementViewModelsProvider markModelsProvider = new MarkedElementViewModelsProvider(ducneiner, elProvider, valProvider);

                // The marker uses the same repository and value provider as the lookups above, so
                // values it writes are read back through the same schema provider.
                OneByOneElementMarker elMarker = new OneByOneElementMarker(ducneiner, repProvider, valProvider);

                //application external event excecutor!
                ActionExecutor actionExecutor = ActionExecutor ?? new ActionExecutor(ducneiner.UiApp);

                // The view model receives every provider, the executor, the current and available
                // configurations, and a dialog service.
                OneByOneMarkingViewModel vm = new OneByOneMarkingViewModel(ducneiner, element, element.Category, actionExecutor, valProvider, configRes.CurrentConfig, configRes.AvailabelConfigs, elProvider, markModelsProvider, elMarker, new MessageDialogService());

                _win = new OneByOneMarkingMainView(vm);

                // Clearing the field on close lets the next run build a fresh window instead of
                // trying to bring up a closed one.
                _win.Closed += (sender, args) => _win = null;

                if (ModlesChangingHelper != null)
                {
                    ModlesChangingHelper.SetWindow(_win);
                }

                // A caller-supplied helper is reused; it already received the window through
                // SetWindow. Otherwise a new helper is constructed around this window and the UI
                // application.
                ModlessWindowDocumentChangingHelper helper =
                        ModlesChangingHelper ?? new ModlessWindowDocumentChangingHelper(_win, UiApp);

                // Window state is persisted in its own settings file. A help command is attached,
                // and an owner is set before Show.
                WindowStateSettingsHelper.SetWindowStatePersister("OneByOneMarkingWindowSettings.xml", _win);
                WindowHelpCommand.SetWindowHelpCommand(_win, cEHelp.GetHelpURL());
                RevitOwnerWindowHandler.SetOwner(_win);
                _win.Show();
                return Result.Succeeded;
            }
            catch
            {
                // Any failure while building or showing the window ends the command as Cancelled.
                return Result.Cancelled;
            }

        }

        #endregion Private Methods

        //------

        public void Start()
        {
            // Command entry point. StartWithProtection is passed as the callback to
            // LicencingManager.LaunchProtectedTool.
            LicencingManager.LaunchProtectedTool(StartWithProtection);
        }

        /// <summary>
        /// Callback given to the licensing manager. It forwards to StartProtected.
        /// </summary>
        public void StartWithProtection()
        {
            StartProtected();
        }


        #region Commmands

        /// <summary>
        /// Runs the command named by Action inside a transaction group and a transaction on the
        /// active document. The result then decides the outcome: Succeeded commits the transaction
        /// and assimilates the group, and any other result rolls both back. UiApp,
        /// TransactionGroupName and Action must be set before this call.
        /// </summary>
        public void StartProtected()
        {
            Result = Result.Failed;

            // Returns before any transaction opens, so Result is Failed and nothing needs to be
            // rolled back.
            if (GlobalErrorHandler.HaveGlobalErrors()) return;

            // Culture, language and decimal format are set before the app domain is initialised
            // and before any localized text or number is produced below.
            Culture.ResetCurrentCultureToOriginal();
            // The desired language falls back to "en" through the default argument.
            Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            Culture.SetEnglishDecimalNumberFormat();
            ConfigAppDomain.InitAppDomain(Localization.Language, Properties.Resources.ApplicationData_ProductDOC2, Properties.Resources.ApplicationData_SubProductDOC2, cEHelp.GetHelpURL(), CurrentComponent.Component.DisplayName);
            ConfigAppDomain.SetComponentName(CurrentComponent.Component.Definition.Name);
            ConfigAppDomain.SetActiveFunction(TransactionGroupName);


            Localization.DebugMode = false;

            // One-shot callback. It is invoked, then cleared so later runs skip this block, and
            // then the configuration folder is prepared.
            if (CalledFromCLT != null)
            {
                CalledFromCLT();
                CalledFromCLT = null;
                string pathToConfigs = ConfigurePathsUtils.GetConfigurationsFolderPath();
                // An optional subfolder name read from the app domain. When it is non-empty it is
                // appended, so a configurations folder C plus subfolder S becomes C\S.
                string tmp = ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2CLT", "");
                if (!string.IsNullOrEmpty(tmp))
                {
                    pathToConfigs = System.IO.Path.Combine(pathToConfigs, tmp);
                }
                string libPath = CurrentComponent.InstalledComponent?.LibraryLocation;
                // Files are seeded only when the target folder does not exist yet and the
                // installed library folder does. The folder is created and the library's xml files
                // are copied into it, subfolders included.
                if (!InputOutputUtilities.DirectoryExists(pathToConfigs) && InputOutputUtilities.DirectoryExists(libPath))
                {
                    InputOutputUtilities.CreateDirectory(pathToConfigs);
                    InputOutputUtilities.CopyDirectoryAndSubDirectories(libPath, pathToConfigs, true, "*.xml");                  
                }
            }


            // Doc is also read later by GetCategoriesData when it collects a whole category, so it
            // must be set before any command runs.
            Doc = UiApp.ActiveUIDocument.Document;

            // The group is started first, then the transaction inside it, both under
            // TransactionGroupName. Command methods run while both are open.
            _transactionGroup = new TransactionGroup(Doc);
            _transactionGroup.Start(TransactionGroupName);

            _transaction = new Transaction(Doc);
            _transaction.Start(TransactionGroupName);

            Revit.Extentions.Nlm.Nl.ResetTimer(CurrentPackage.Package);

            // Each case stores its command's Result. The commit or rollback logic below depends
            // only on that value.
            switch (Action)
            {
                case "cConfigurePaths":
                    Result = PathConfiguration();
                    break;
                case "cSortGrids":
                    Result = SortGrids();
                    break;
                case "cSortRooms":
                    Result = SortRooms();
                    break;
                case "cSortSpaces":
                    Result = SortSpaces();
                    break;
                case "cSortSheets":
                    Result = SortSheets();
                    break;
                case "cSortElements":
                    Result = SortElements();
                    break;

                case "cClearPreviousSortDataFromElements":
                    Result = ClearPreviousSortDataFromElements();
                    break;
                case "cElementsBatchNumberingSetup":
                    Result = ConfigureElementBatchNumbering();
                    break;
                case "cElementsBatchNumberingExecCltElements":
                    Result = ConfigureElementBatchNumberingExecCltElements();
                    break;
                case "cElementsBatchNumberingExecCltTypes":
                    Result = ConfigureElementBatchNumberingExecCltTypes();
                    break;
                case "cSortElementsByMarkOneByOne":
                    Result = SortElementsByMarkOneByOne();
                    break;
                case "cSortWallsBySelectionInDirection":
                    Result = SortWallsBySelectionInDirection();
                    break;
                case "cWriteSwingDirection":
                    Result = WriteSwingDirection();
                    break;
                case "cWriteHandFlipOrientation":
                    Result = WriteHandFlipOrientation();
                    break;
                case "cWriteOrientation":
                    Result = WriteOrientation();
                    break;

                case "cCalculateElevations":
                    Result = CalculateElevations();
                    break;
                case "cCalculateCoordinates":
                    Result = CalculateCoordinates();
                    break;
                // This command completes synchronously here. The transaction and group stay open
                // while it runs, and commit or rollback below runs only after the task completes.
                case "cQrBarcodeGenerator":
                    Result = GenerateQrBarcodeForElements().GetAwaiter().GetResult();
                    break;


            }

            //transaction final state
            if (_transaction.GetStatus() == TransactionStatus.Started)
            {
                if (Result == Result.Succeeded)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.RollBack();
                }
            }

            //transactionGroup final state
            if (Result == Result.Succeeded)
            {
                _transactionGroup.Assimilate();
            }
            else
            {
                _transactionGroup.RollBack();
            }

            // Hidden on every path that reaches the switch, whichever progress display a command
            // opened.
            Progress.Hide();

        }

        #endregion Comands


        #region Commands Methods

        /// <summary>
        /// Shows the dialog that chooses where sort configuration files are stored, with settings
        /// read for the active configuration location. It always returns Cancelled, so
        /// StartProtected rolls back the transaction and group whatever the dialog does. Exceptions
        /// are ignored.
        /// </summary>
        private Result PathConfiguration()
        {

            try
            {
                ConfigurePaths dialog = new ConfigurePaths(cEHelp.GetHelpURL());
                dialog.Title = Localization.GetString("cConfigurePaths");
                dialog.groupBox1.Header = Localization.GetString("groupBoxSelectWhereToStoreSortConfigFiles");
                dialog.Icon = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.SortMark;component/Resources/icon_16x16_FileLocation.png",
                                                      UriKind.RelativeOrAbsolute));
                // Resolves the folder the dialog starts from through the same logic the sort
                // commands use.
                var localConfigsLocation = GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem);
                dialog.DataContext = ConfigurationPathConfig.GetSettings(true, localConfigsLocation, forceRewriteXml: false); //last false for force to check if xml is not empty, when updating tool...
                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(dialog, "ConfigurePathsWindowSettings.xml");
                dialog.ShowDialog();
            }
            catch
            {
                // ignored
            }
            return Result.Cancelled;

        }

        /// <summary>
        /// Resolves the folder that sort configurations are read from. The default library path
        /// comes from the active document's unit system. The tool's application-data folder is
        /// replaced by the framing path settings when ConfigAppDomain reports the wood framing CLT
        /// or smart documentation mode. A preloader is built from both folders. In that mode its
        /// destination is returned directly; otherwise the saved path setting wins, and the
        /// destination is the fallback when that setting is null.
        /// </summary>
        public static string GetActiveConfigurationsLocation(DisplayUnit dut)
        {
            string libPath = GetDefaultConfigurationLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem);
            string folderPath = ApplicationData.GetApplicationDataAndToolFolder();
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
            {
                //Use CLT specific Directory only if tool started from CLT
                folderPath = FramingConfigurationPathConfigUtils.GetPathSettings();
            }
            SMConfigFilesPreloader preloader =
                new SMConfigFilesPreloader(libPath, folderPath);

            // In the CLT or smart documentation mode, the path settings below are not consulted at
            // all.
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                return preloader.DestinationDirectory;


            ConfigurationPathConfig localAndNetworkConfigPath =
                ConfigurationPathConfig.GetSettings(true, preloader.DestinationDirectory, forceRewriteXml: false); //last false for force to check if xml is not empty, when updating tool...

            string localConfigsLocation = localAndNetworkConfigPath.GetPath();
            // For example, when GetPath returns null, the preloader's destination directory is
            // returned.
            return localConfigsLocation ?? preloader.DestinationDirectory;

        }

        /// <summary>
        /// Wraps SortMark so that any exception ends the command as Cancelled instead of escaping
        /// StartProtected.
        /// </summary>
        private Result SortElements()
        {
            try
            {
                Result result = SortMark();
                return result;
            }
            catch (Exception)
            {
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Sorts and marks the elements of one category into a chosen text parameter. When the
        /// selection yields a single category, that category and its selected elements are used,
        /// and grids are sent to the grid sorter. Otherwise the user picks a category in a dialog
        /// and the whole category is passed. Both paths ask for the target parameter, run
        /// SortMarkFunctions.Sort, and map its exit code to a Result.
        /// </summary>
        private Result SortMark()
        {
            
            if (SelectionUtils.IsMultipleCategoriesSelected(UiApp))
            {
                UtilitiesSM.ShowMessage("messageBoxMultipleCategoriesSelected");
                return Result.Cancelled;
            }

            Category ccat = null;
            List<Element> ccatf = null;
            // True only when the selection holds at least one element and every categorized
            // element shares one category.
            if (ToolStripMenuItemSortMarkGetData(ref ccat, ref ccatf))
            {
                // A single selected element is treated as no selection, so Sort receives null
                // instead of a one-element list. Only selections of two or more elements are
                // passed on as they are.
                if (ccatf.Count == 1)
                {
                    ccatf = null;
                }
                // Grids take a separate path through SortGrids.Sort; every other category goes
                // through the configurable sort.
                if (ccat.Id.IntegerValue != (int)BuiltInCategory.OST_Grids)
                {
                    SMConfigRepository config = new SMConfigRepository(GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem), ccat, null, false, true);
                    // True when any saved configuration for the category defines a configuration
                    // parameter. The flag is passed to the parameter chooser.
                    bool customSharedSortParameterCreated = config.Configurations.Any(x => x.Item.ConfigurationParameter != null);

                    string msg1 = Localization.GetString("messageSelectParameterForMarkingResult");
                    string msg2 = string.Format(Localization.GetString("labelSelectedCategory"), ccat.Name);

                    bool isFabParam = false;
                    string labelPrefix = string.Empty;
                    // Besides the chosen parameter name, the chooser fills isFabParam and
                    // labelPrefix through ref. Both are passed on to Sort.
                    string parName = InstaceTextParametersGetter.GetParameterForSortMark(UiApp.ActiveUIDocument.Document, ccat, customSharedSortParameterCreated,
                        SpecTypeId.String.Text, ref isFabParam, ref labelPrefix,
                        "SortMark", msg1, GlobalConstantsSM.SelectParameter_FormWidth, 0,
                        msg2);

                    if (string.IsNullOrWhiteSpace(parName)) return Result.Cancelled;
                    string defaultConfigLocation = GetDefaultConfigurationLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem);
                    List<Element> unIncludedElements = null;
                    // Sort may replace parName and ccatf through ref, and reports through the out
                    // list the elements it left out.
                    FormExitCodes result = SortMarkFunctions.Sort(UiApp, ccat, ref parName, ref ccatf, out unIncludedElements, defaultConfigLocation, GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem), true, true, isFabParam, labelPrefix);

                    if (result == FormExitCodes.FormResultOkWorkComplete)
                    {
                        // Elements were left out, so the message reports their count for the
                        // category and parameter, and the run succeeds.
                        if (unIncludedElements != null && unIncludedElements.Count > 0)
                        {
                            string msg = Localization.GetString("message002", unIncludedElements.Count.ToString(), ccat.Name, parName);
                            MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Asterisk);
                            return Result.Succeeded;
                        }

                        string msg1q = Localization.GetString("messageNoProceededElements", "0", ccat.Name);

                        MessageBoxUtilities.ShowMessage1(msg1q, MessageBoxIcon.Asterisk, true, false);
                    }
                    else if (result == FormExitCodes.FormResultNoWorkComplete)
                    {
                        return Result.Succeeded;
                    }
                }
                else
                {
                    Revit.Extentions.Common.Controls.SortGrids.SortGrids.Sort(UiApp.ActiveUIDocument.Document, false, TransactionGroupName);
                    return Result.Succeeded;
                }

                return Result.Cancelled;



            }

            //Выбор категории в диалоге
            List<Category> ccatArr = new List<Category>();
            // These built-in category ids are kept out of the category dialog.
            List<int> CatIds = GetExcludedCategoryIds();

            ModifyElementsCategories fc = new ModifyElementsCategories(UiApp.ActiveUIDocument.Document);
            fc.MultiSelect = false;
            fc.excludedCategoryIds = CatIds;

            // Cancelling the dialog ends the command. A confirmed dialog sets ccat only when
            // exactly one category came back.
            bool result1 = fc.PromptSelectCategory();
            ccatArr = fc.SelectedCategories;
            if (result1)
            {
                if (ccatArr != null && ccatArr.Count == 1)
                {
                    ccat = ccatArr[0];
                }
            }
            else
            {
                return Result.Cancelled;
            }

            SMConfigRepository config1 = new SMConfigRepository(GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem), ccat, null, false, true);
            bool customSharedSortParameterCreated1 = config1.Configurations.Any(x => x.Item.ConfigurationParameter != null);

            string msg3 = Localization.GetString("messageSelectParameterForMarkingResult");
            string msg4 = string.Format(Localization.GetString("labelSelectedCategory"), ccat.Name);

            bool isFabParam1 = false;
            string labelPrefix1 = string.Empty;
            string parName1 = InstaceTextParametersGetter.GetParameterForSortMark(UiApp.ActiveUIDocument.Document, ccat, customSharedSortParameterCreated1,
                SpecTypeId.String.Text, ref isFabParam1, ref labelPrefix1,
                "SortMark", msg3, GlobalConstantsSM.SelectParameter_FormWidth, 0,
                msg4);
            if (!string.IsNullOrWhiteSpace(parName1))
            {
                // A category picked in the dialog always sorts the whole category, so no element
                // list is passed.
                ccatf = null;

                string defaultConfigLocation1 = GetDefaultConfigurationLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem);
                List<Element> unIncludedElements1 = null;
                FormExitCodes result2 = SortMarkFunctions.Sort(UiApp, ccat, ref parName1, ref ccatf, out unIncludedElements1,
                                             defaultConfigLocation1, GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem), true, true, isFabParam1, labelPrefix1);

                if (result2 == FormExitCodes.FormResultOkWorkComplete)
                {
                    if (unIncludedElements1 != null && unIncludedElements1.Count > 0)
                    {
                        string msg = Localization.GetString("message002", unIncludedElements1.Count.ToString(), ccat.Name, parName1);

                        MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Asterisk);
                        return Result.Succeeded;
                    }
                    string msg1q = Localization.GetString("messageNoProceededElements", "0", ccat.Name);

                    MessageBoxUtilities.ShowMessage1(msg1q, MessageBoxIcon.Asterisk, true, false);
                }
                else if (result2 == FormExitCodes.FormResultNoWorkComplete)
                {
                    return Result.Succeeded;
                }
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Gathers the current selection as one category and its elements. Null elements and
        /// elements without a category are skipped. The first element whose category differs from
        /// the earlier ones shows a message and returns false. True is returned only when at least
        /// one element was gathered, and any exception returns false. For example, three walls give
        /// true with a three-element list, while a wall plus a door gives false.
        /// </summary>
        private bool ToolStripMenuItemSortMarkGetData(ref Category category, ref List<Element> elements)
        {
            try
            {
                // Both outputs are reset first, so callers never see values from an earlier call.
                category = null;
                elements = new List<Element>();
                List<Element> elemArr = SelectionUtils.GetSelectionElements(UiApp.ActiveUIDocument);
                foreach (Element element in elemArr)
                {
                    if (element != null && element.Category != null && element.Category.Id != null)
                    {
                        bool versionElements = true;

                        if (versionElements)
                        {
                            if (category != null)
                            {
                                if (category.Id != element.Category.Id)
                                {
                                    System.Windows.Forms.MessageBox.Show(Localization.GetString("messageElementsMustBeSameCategory"),
                                        Localization.GetString("messageBoxCaptionMessage"),
                                        System.Windows.Forms.MessageBoxButtons.OK,
                                        System.Windows.Forms.MessageBoxIcon.Information);
                                    return false;
                                }
                            }

                            category = element.Category;

                            elements.Add(element);
                        }
                    }
                }
                if (elements.Count == 0) return false;

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes orientation into a chosen text parameter for windows, doors or walls. The allowed
        /// category ids make GetCategoriesData drop a selection of any other category and offer
        /// only these categories in its dialog. It counts the elements whose orientation was saved
        /// and reports that count against the total; for example, saving 8 of 10 reports 8 and 10.
        /// The result is Succeeded even when none were saved.
        /// </summary>
        private Result WriteOrientation()
        {
            HashSet<int> catsIds = new HashSet<int>();
            catsIds.Add((int)BuiltInCategory.OST_Windows);
            catsIds.Add((int)BuiltInCategory.OST_Doors);
            catsIds.Add((int)BuiltInCategory.OST_Walls);
            List<Element> elements;
            string parname;
            string ret = null;
            int NumElements = 0;
            if (GetCategoriesData(out elements, out parname, catsIds))
            {
                foreach (Element element in elements)
                {
                    // The first element's category name labels the message. All elements share one
                    // category, so one name is enough.
                    if (string.IsNullOrEmpty(ret)) ret = element.Category.Name;
                    if (OrientationServices.SaveElementOrientation(element, parname)) NumElements++;
                }
                string msg1 = Localization.GetString("messageProceedElements", NumElements.ToString(), elements.Count.ToString(), ret, parname);
                MessageBoxUtilities.ShowMessage1(msg1, MessageBoxIcon.Asterisk);
                return Result.Succeeded;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Writes door swing direction for every door into a text parameter chosen by the user. The
        /// command stops with a warning when the document has no doors. It succeeds only when Write
        /// reports true and also returns a non-null element list through ref, whose count is shown.
        /// </summary>
        private Result WriteSwingDirection()
        {
            bool checkElementsOfCategory = CollectorUtils.CheckElementsOfCategory(UiApp.ActiveUIDocument.Document, BuiltInCategory.OST_Doors);
            if (!checkElementsOfCategory)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("message003"), MessageBoxIcon.Warning);
                return Result.Cancelled;
            }

            Category category = UiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_Doors];

            string msg1 = Localization.GetString("messageSelectParameterForMarkingResult");
            string msg2 = string.Format(Localization.GetString("labelSelectedCategory"), category.Name);

            string parName = InstaceTextParametersGetter.GetTextParameter(UiApp.ActiveUIDocument.Document, category, "SortMark",
                                                        msg1, GlobalConstantsSM.SelectParameter_FormWidth, 0,
                                                        msg2);

            if (!string.IsNullOrEmpty(parName))
            {
                List<Element> rElements = null;

                // The two null captions and the false flag distinguish this call from the
                // hand-flip call below, which passes captions and true.
                if (Revit.Extentions.Common.Controls.SwingDirection.SwingDirection.Write(UiApp.ActiveUIDocument.Document, category, parName, ref rElements,
                       null, null, false, TransactionGroupName))
                {
                    if (rElements != null)
                    {
                        string msg = Localization.GetString("message002", rElements.Count.ToString(),
                            category.Name, parName);
                        MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Asterisk);
                        return Result.Succeeded;
                    }
                }
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Writes a flipped or mirrored state into a text parameter. Passing true for onlyFamily
        /// makes GetCategoriesData reject selections that contain anything other than family
        /// instances, and filter categories in its dialog.
        /// </summary>
        private Result WriteHandFlipOrientation()
        {
            List<Element> rElements;
            string parametername;

            if (GetCategoriesData(out rElements, out parametername, null, SpecTypeId.String.Text, true))
            {
                // Indexing the first element is safe here, because GetCategoriesData returns true
                // only with a non-empty list.
                Category category = rElements[0].Category;

                // The two localized captions are the texts written for the not-flipped and flipped
                // states.
                if (Revit.Extentions.Common.Controls.SwingDirection.SwingDirection.Write(UiApp.ActiveUIDocument.Document, category, parametername, ref rElements,
                  Localization.GetString("globalCaptionNotFlippedMirrored"), Localization.GetString("globalCaptionFlippedMirrored"), true, TransactionGroupName))
                {
                    string msg = Localization.GetString("message002", rElements.Count.ToString(), category.Name, parametername);
                    MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Asterisk);
                    return Result.Succeeded;
                }
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Sorts rooms into a chosen text parameter. Only selected rooms are used when any are
        /// selected; otherwise a null list is passed to Sort. The command stops with a warning when
        /// the document has no rooms. A complete run succeeds with either a count message or a zero
        /// message, a no-work exit also succeeds, and any other exit code or a blank parameter
        /// returns Cancelled.
        /// </summary>
        private Result SortRooms()
        {
            bool checkElementsOfCategory = CollectorUtils.CheckElementsOfCategory(UiApp.ActiveUIDocument.Document, BuiltInCategory.OST_Rooms);
            if (!checkElementsOfCategory)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("message003"), MessageBoxIcon.Warning);
                return Result.Cancelled;
            }

            Category category = UiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_Rooms];

            SMConfigRepository config = new SMConfigRepository(GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem), category, null, false, true);
            bool customSharedSortParameterCreated = config.Configurations.Any(x => x.Item.ConfigurationParameter != null);

            string msg1 = Localization.GetString("messageSelectParameterForMarkingResult");
            string msg2 = string.Format(Localization.GetString("labelSelectedCategory"), category.Name);

            bool isFabParam = false;
            string labelPrefix = string.Empty;
            string parName = InstaceTextParametersGetter.GetParameterForSortMark(UiApp.ActiveUIDocument.Document, category, customSharedSortParameterCreated,
                                                                SpecTypeId.String.Text, ref isFabParam, ref labelPrefix,
                                                                "SortMark", msg1, GlobalConstantsSM.SelectParameter_FormWidth, 0,
                                                                msg2);
            if (!string.IsNullOrWhiteSpace(parName))
            {
                List<Element> rElements = null;
                // Only rooms within the selection are picked up, and elements of other categories
                // are ignored.
                List<Element> elementsSelected = SelectionUtils.GetElementsSelected(UiApp, BuiltInCategory.OST_Rooms);
                if (elementsSelected != null && elementsSelected.Count > 0)
                {
                    rElements = elementsSelected;
                }

                string defaultConfigLocation = GetDefaultConfigurationLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem);
                FormExitCodes result = SortMarkFunctions.Sort(UiApp, category, ref parName, ref rElements, defaultConfigLocation, GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem), true, true, isFabParam, labelPrefix);

                if (result == FormExitCodes.FormResultOkWorkComplete)
                {
                    if (rElements != null)
                    {
                        string msg = Localization.GetString("message002", rElements.Count.ToString(), category.Name, parName);

                        MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Asterisk);
                        return Result.Succeeded;
                    }
                    {
                        string msg1q = Localization.GetString("messageNoProceededElements", "0", category.Name);

                        MessageBoxUtilities.ShowMessage1(msg1q, MessageBoxIcon.Asterisk, true, false);
                        return Result.Succeeded;
                    }

                }
                if (result == FormExitCodes.FormResultNoWorkComplete)
                {
                    return Result.Succeeded;
                }
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Same flow as SortRooms but for MEP spaces: the existence check, the selection pickup,
        /// the parameter choice and the mapping of exit codes all use the spaces category.
        /// </summary>
        private Result SortSpaces()
        {
            bool checkElementsOfCategory = CollectorUtils.CheckElementsOfCategory(UiApp.ActiveUIDocument.Document, BuiltInCategory.OST_MEPSpaces);
            if (!checkElementsOfCategory)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("message003"), MessageBoxIcon.Warning);
                return Result.Cancelled;
            }
            Category category = UiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_MEPSpaces];

            SMConfigRepository config = new SMConfigRepository(GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem), category, null, false, true);
            bool customSharedSortParameterCreated = config.Configurations.Any(x => x.Item.ConfigurationParameter != null);

            string msg1 = Localization.GetString("messageSelectParameterForMarkingResult");
            string msg2 = string.Format(Localization.GetString("labelSelectedCategory"), category.Name);

            bool isFabParam = false;
            string labelPrefix = string.Empty;
            string parName = InstaceTextParametersGetter.GetParameterForSortMark(UiApp.ActiveUIDocument.Document, category, customSharedSortParameterCreated,
                                                               SpecTypeId.String.Text, ref isFabParam, ref labelPrefix,
                                                               "SortMark", msg1, GlobalConstantsSM.SelectParameter_FormWidth, 0,
                                                               msg2);
            if (!string.IsNullOrWhiteSpace(parName))
            {
                List<Element> rElements = null;
                List<Element> elementsSelected = SelectionUtils.GetElementsSelected(UiApp, BuiltInCategory.OST_MEPSpaces);
                if (elementsSelected != null && elementsSelected.Count > 0)
                {
                    rElements = elementsSelected;
                }

                string defaultConfigLocation = GetDefaultConfigurationLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem);
                FormExitCodes result = SortMarkFunctions.Sort(UiApp, category, ref parName, ref rElements, defaultConfigLocation, GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem), true, true, isFabParam, labelPrefix);

                if (result == FormExitCodes.FormResultOkWorkComplete)
                {
                    if (rElements != null)
                    {
                        string msg = Localization.GetString("message002", rElements.Count.ToString(), category.Name, parName);

                        MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Asterisk);
                        return Result.Succeeded;
                    }
                    {
                        string msg1q = Localization.GetString("messageNoProceededElements", "0", category.Name);

                        MessageBoxUtilities.ShowMessage1(msg1q, MessageBoxIcon.Asterisk, true, false);
                        return Result.Succeeded;
                    }

                }
                if (result == FormExitCodes.FormResultNoWorkComplete)
                {
                    return Result.Succeeded;
                }
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Same flow as SortRooms but for sheets, except that the selection is never read. Sort
        /// therefore always starts from a null element list and may fill it through ref.
        /// </summary>
        private Result SortSheets()
        {
            bool checkElementsOfCategory = CollectorUtils.CheckElementsOfCategory(UiApp.ActiveUIDocument.Document, BuiltInCategory.OST_Sheets);
            if (!checkElementsOfCategory)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("message003"), MessageBoxIcon.Warning);
                return Result.Cancelled;
            }

            Category category = UiApp.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OST_Sheets];

            SMConfigRepository config = new SMConfigRepository(GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem), category, null, false, true);
            bool customSharedSortParameterCreated = config.Configurations.Any(x => x.Item.ConfigurationParameter != null);

            string msg1 = Localization.GetString("messageSelectParameterForMarkingResult");
            string msg2 = string.Format(Localization.GetString("labelSelectedCategory"), category.Name);

            bool isFabParam = false;
            string labelPrefix = string.Empty;
            string parName = InstaceTextParametersGetter.GetParameterForSortMark(UiApp.ActiveUIDocument.Document, category, customSharedSortParameterCreated,
                                                           SpecTypeId.String.Text, ref isFabParam, ref labelPrefix,
                                                           "SortMark", msg1, GlobalConstantsSM.SelectParameter_FormWidth, 0,
                                                           msg2);

            if (!string.IsNullOrWhiteSpace(parName))
            {
                List<Element> rElements = null;

                string defaultConfigLocation = GetDefaultConfigurationLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem);
                FormExitCodes result = SortMarkFunctions.Sort(UiApp, category, ref parName, ref rElements, defaultConfigLocation, GetActiveConfigurationsLocation(UiApp.ActiveUIDocument.Document.DisplayUnitSystem), true, true, isFabParam, labelPrefix);

                if (result == FormExitCodes.FormResultOkWorkComplete)
                {
                    if (rElements != null)
                    {
                        string msg = Localization.GetString("message002", rElements.Count.ToString(), category.Name, parName);

                        MessageBoxUtilities.ShowMessage1(msg, MessageBoxIcon.Asterisk);
                        return Result.Succeeded;
                    }
                    {
                        string msg1q = Localization.GetString("messageNoProceededElements", "0", category.Name);

                        MessageBoxUtilities.ShowMessage1(msg1q, MessageBoxIcon.Asterisk, true, false);
                        return Result.Succeeded;
                    }

                }
                if (result == FormExitCodes.FormResultNoWorkComplete)
                {
                    return Result.Succeeded;
                }
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Sorts every grid in the document after checking that at least one exists. The
        /// transaction group name is passed to the sorter. An exception ends the command as
        /// Cancelled.
        /// </summary>
        private Result SortGrids()
        {
            try
            {
                bool checkElementsOfCategory = CollectorUtils.CheckElementsOfCategory(UiApp.ActiveUIDocument.Document, BuiltInCategory.OST_Grids);
                if (!checkElementsOfCategory)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("message003"), MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }

                //Sorting
                Revit.Extentions.Common.Controls.SortGrids.SortGrids.Sort(UiApp.ActiveUIDocument.Document, false, TransactionGroupName);
                //OK
                return Result.Succeeded;
            }
            catch (Exception)
            {
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Passing null for the code makes RecalculateElevations ask the user which elevation to
        /// calculate.
        /// </summary>
        private Result CalculateElevations()
        {
            return RecalculateElevations(null);
        }

        /// <summary>
        /// Writes calculated elevations into a length-type parameter of one category's elements.
        /// With no code given, a single-select grid offers four codes with localized labels, and
        /// the chosen row's code is passed to CalculateElevationss. After a successful calculation
        /// it reports the element count and returns Succeeded. A failure inside the row loop is
        /// swallowed and leads to Cancelled.
        /// </summary>
        private Result RecalculateElevations(string code)
        {
            try
            {
                List<Element> elements = null;
                string parametername = null;
                // SpecTypeId.Length makes GetCategoriesData offer length parameters through
                // GetParameter instead of text parameters.
                if (GetCategoriesData(out elements, out parametername, null, SpecTypeId.Length))
                {
                    if (string.IsNullOrEmpty(code))
                    {
                        var dt = new DataTable();
                        dt.Columns.Add("Value");
                        dt.Columns.Add("Display");
                        dt.Rows.Add("T", Localization.GetString("menuItemCalculateElevationsSharedTop1"));
                        dt.Rows.Add("B", Localization.GetString("menuItemCalculateElevationsSharedBottom1"));
                        dt.Rows.Add("PT", Localization.GetString("menuItemCalculateElevationsProjectTop1"));
                        dt.Rows.Add("PB", Localization.GetString("menuItemCalculateElevationsProjectBottom1"));

                        string t = TransactionGroupName;
                        string s2 = "Select";
                        // The first column holds the code and is hidden by the false flag. The
                        // second shows the label at width 300.
                        FormShowData f = new FormShowData(dt.DefaultView, t, DataGridViewSelectionMode.FullRowSelect, new bool[] { false, true }, new int[] { 10, 300 }, new string[] { "Value", s2 });
                        // With multi-select off, the loop handles at most one row.
                        f.dataGrid.MultiSelect = false;
                        f.dataGrid.ColumnHeadersVisible = false;
                        f._msg.Visible = false;
                        f.Width = 300;
                        f.Height = 200;

                        if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            DataGridViewSelectedRowCollection s = f.dataGrid.SelectedRows;
                            foreach (DataGridViewRow q in s)
                            {
                                try
                                {
                                    code = q.Cells["Value"].Value.ToString();
                                    ProgressUtilities.Show(Localization.GetString("globalCaptionProcessingData"));
                                    Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateElevations.CalculateElevationss(code, elements, parametername, UiApp, true);
                                    if (elements != null)
                                    {
                                        string catname = "";
                                        try
                                        {
                                            // The category name only labels the message, so a
                                            // failure to read it leaves the label empty.
                                            catname = elements[0].Category.Name;
                                        }
                                        catch { }
                                        string msg1 = Localization.GetString("message002", elements.Count.ToString(), catname, parametername);

                                        MessageBoxUtilities.ShowMessage1(msg1, MessageBoxIcon.Asterisk);
                                        return Result.Succeeded;
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
                if (string.IsNullOrEmpty(code))
                {
                    return Result.Cancelled;
                }
            }
            catch (Exception)
            {
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Resolves one category, its elements and a parameter name of type pt, with text as the
        /// default. A single-category selection is used when its category is in catsIds, or when
        /// catsIds is null. Otherwise a dialog restricted to catsIds asks for the category. After
        /// the parameter is chosen, the whole category is collected from Doc whenever fewer than
        /// two elements were selected. The method returns true only when a parameter name and a
        /// non-empty element list exist.
        /// </summary>
        private bool GetCategoriesData(out List<Element> elements, out string parameterName, HashSet<int> catsIds = null, ForgeTypeId pt = null, bool onlyFamily = false)
        {
            if (pt == null) pt = SpecTypeId.String.Text;
            elements = null;
            parameterName = null;
            //Check if multiple categories are selected
            if (SelectionUtils.IsMultipleCategoriesSelected(UiApp))
            {
                UtilitiesSM.ShowMessage("messageBoxMultipleCategoriesSelected");
                return false;
            }

            try
            {
                Category category = null;
                List<Category> ccatf = new List<Category>();
                if (ToolStripMenuItemSortMarkGetData(ref category, ref elements))
                {
                    if (onlyFamily)
                    {
                        // When onlyFamily is set, one selected element that is not a
                        // FamilyInstance rejects the whole selection with a message.
                        foreach (Element element in elements)
                        {
                            if ((element as FamilyInstance) == null)
                            {
                                UtilitiesSM.ShowMessage("message004", element.Category.Name);
                                return false;
                            }
                        }
                    }
                    // A single selected element is cleared, so the whole category is collected
                    // further down.
                    if (elements.Count == 1)
                    {
                        elements = null;
                    }
                }
                // A selection in a category outside catsIds is discarded, which forces the dialog
                // below. For example, selecting a floor when catsIds holds windows, doors and
                // walls leads to the dialog.
                if (category != null && catsIds != null)
                {
                    bool f = false;
                    foreach (int id in catsIds)
                    {
                        if (id == category.Id.IntegerValue)
                        {
                            f = true;
                            break;
                        }
                    }
                    if (!f)
                    {
                        category = null;
                        elements = null;
                    }
                }
                if (category == null)
                {
                    List<int> CatIds = GetExcludedCategoryIds();

                    ModifyElementsCategories fc = new ModifyElementsCategories(UiApp.ActiveUIDocument.Document);
                    // CategoryIds limits the dialog to the allowed categories. The excluded ids
                    // are removed as well.
                    fc.CategoryIds = catsIds;
                    fc.MultiSelect = false;
                    fc.excludedCategoryIds = CatIds;
                    // With onlyFamily set, CheckCategory can cancel elements that are not family
                    // instances during the dialog's category check.
                    if (onlyFamily) fc.CheckElementCategory += CheckCategory;
                    bool result1 = fc.PromptSelectCategory();
                    ccatf = fc.SelectedCategories;
                    if (result1)
                    {
                        if (ccatf != null && ccatf.Count == 1)
                        {
                            category = ccatf[0];
                        }
                    }
                }
                // Reached when the dialog was cancelled or did not return exactly one category.
                if (category == null)
                {
                    return false;
                }

                string msg1 = Localization.GetString("messageSelectParameterForMarkingResult");
                // Text parameters come from GetTextParameter. Any other spec type goes through
                // GetParameter with that type.
                if (pt == SpecTypeId.String.Text)
                {
                    string msg2 = string.Format(Localization.GetString("labelSelectedCategory"), category.Name);
                    parameterName = InstaceTextParametersGetter.GetTextParameter(UiApp.ActiveUIDocument.Document, category, "SortMark", msg1, GlobalConstantsSM.SelectParameter_FormWidth, 0, msg2);
                }
                else
                {
                    parameterName = InstaceTextParametersGetter.GetParameter(UiApp.ActiveUIDocument.Document, category, "SortMark",
                                                            pt, msg1, GlobalConstantsSM.SelectParameter_FormWidth, 0, false, false);
                }

                if (string.IsNullOrEmpty(parameterName)) return false;

                // Covers the cleared single selection and the dialog path, where elements is null,
                // by collecting every element of the category from Doc.
                if (elements == null || !(elements.Count > 1))
                {
                    elements = CollectorUtils.GetElementsOfCategory(Doc, category);
                }

                if (elements == null)
                {
                    return false;
                }

                if (elements.Count == 0)
                {
                    return false;
                }

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handler for the category dialog's CheckElementCategory event. It cancels when the sender
        /// is an Element that is not a FamilyInstance, and it also cancels on any exception. A
        /// sender that is not an Element is left uncancelled.
        /// </summary>
        private void CheckCategory(object sender, CancelEventArgs e)
        {
            try
            {
                Element elem = sender as Element;
                if (elem != null && (elem as FamilyInstance) == null)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns a new list on each call, so a caller that changes its copy does not affect later
        /// calls. The ids are kept out of the category-picking dialogs.
        /// </summary>
        public static List<int> GetExcludedCategoryIds()
        {
            return new List<int>()
            {
                -2000560,
                -2002000,
                -2000051
            };
        }

        /// <summary>
        /// Passing Type1 makes the overload below show the point-type picker.
        /// </summary>
        private Result CalculateCoordinates()
        {
            return CalculateCoordinates(CurveCalculationtype.Type1);
        }

        /// <summary>
        /// Writes calculated coordinate text into a chosen text parameter of each element. For
        /// Type1 a single-select grid offers six point types, and the chosen value is passed to
        /// CalculateCoordinatess for every element. Elements without the parameter, or whose
        /// parameter is not text, are skipped. After the loop the element count is reported and
        /// Succeeded returned, however many were written.
        /// </summary>
        private Result CalculateCoordinates(CurveCalculationtype pointType)
        {
            try
            {
                List<Element> elements = null;
                string parametername = null;
                if (GetCategoriesData(out elements, out parametername))
                {
                    if (pointType == CurveCalculationtype.Type1)
                    {
                        var dt = new DataTable();
                        // The value column is typed as CurveCalculationtype, so the cell value can
                        // be cast straight back to the enum when the row is read.
                        dt.Columns.Add("Value", typeof(CurveCalculationtype));
                        dt.Columns.Add("Display");
                        dt.Rows.Add(CurveCalculationtype.Type11, Localization.GetString("menuItemCalculateCoordinatesSharedByStartPoint1"));
                        dt.Rows.Add(CurveCalculationtype.Type12, Localization.GetString("menuItemCalculateCoordinatesSharedByMiddlePoint1"));
                        dt.Rows.Add(CurveCalculationtype.Type13, Localization.GetString("menuItemCalculateCoordinatesSharedByEndPoint1"));
                        dt.Rows.Add(CurveCalculationtype.Type21, Localization.GetString("menuItemCalculateCoordinatesProjectByStartPoint1"));
                        dt.Rows.Add(CurveCalculationtype.Type22, Localization.GetString("menuItemCalculateCoordinatesProjectByMiddlePoint1"));
                        dt.Rows.Add(CurveCalculationtype.Type23, Localization.GetString("menuItemCalculateCoordinatesProjectByEndPoint1"));

                        string t = TransactionGroupName;
                        string s2 = "Select";
                        FormShowData f = new FormShowData(dt.DefaultView, t, DataGridViewSelectionMode.FullRowSelect, new bool[] { false, true }, new int[] { 10, 300 }, new string[] { "Value", s2 });
                        f.dataGrid.MultiSelect = false;
                        f.dataGrid.ColumnHeadersVisible = false;
                        f._msg.Visible = false;
                        f.Width = 300;
                        f.Height = 300;

                        if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            DataGridViewSelectedRowCollection s = f.dataGrid.SelectedRows;
                            foreach (DataGridViewRow q in s)
                            {
                                try
                                {
                                    pointType = (CurveCalculationtype)q.Cells["Value"].Value;
                                    ProgressUtilities.Show(Localization.GetString("globalCaptionProcessingData"));
                                    // The progress counter is initialised to the element count and
                                    // advanced once per element, skipped ones included.
                                    Progress.ProgressInit(elements.Count);
                                    CalculateCoordinates cc = new CalculateCoordinates(UiApp);
                                    foreach (Element element in elements)
                                    {
                                        Progress.ProgressNext();
                                        // The parameter is looked up by name on each element,
                                        // because GetCategoriesData may return a whole category in
                                        // which some elements lack it.
                                        Parameter p = ParameterUtilsAc.GetParameter(element, parametername);
                                        if (p == null)
                                        {
                                            continue;
                                        }
                                        if (p.Definition.GetDataType() == SpecTypeId.String.Text)
                                        {
                                            string ss = cc.CalculateCoordinatess(element, pointType);
                                            p.Set(ss);
                                        }
                                    }
                                }
                                catch { }
                            }
                            if (elements != null)
                            {
                                string catname = "";
                                try
                                {
                                    catname = elements[0].Category.Name;
                                }
                                catch { }
                                string msg1 = Localization.GetString("message002", elements.Count.ToString(), catname, parametername);

                                MessageBoxUtilities.ShowMessage1(msg1, MessageBoxIcon.Asterisk);
                                return Result.Succeeded;
                            }
                        }
                    }
                    // Reached when the picker is cancelled or pointType is not Type1. The progress
                    // display is switched over before Cancelled is returned.
                    Progress.ProgressMargue();
                }
            }
            catch (Exception)
            {
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Finds the installed library folder of the current component and maps it to the library
        /// location for the given unit system. A component that is not installed passes a null
        /// folder to GetInstalledLibraryLocation.
        /// </summary>
        public static string GetDefaultConfigurationLocation(DisplayUnit displayUnit)
        {
            string folder = CurrentComponent.InstalledComponent?.LibraryLocation;
            string s = LibraryUtilities.GetLibraryLocation(displayUnit,
                                            LibraryUtilities.GetInstalledLibraryLocation(folder));
            return s;
        }

        #endregion Commands Methods

        /// <summary>
        /// Removes the stored sort data entity from each selected element. An element is touched
        /// only when SMElementData.Load finds data on it. A failure on one element is ignored so
        /// the rest are still processed. The command succeeds whenever the selection is non-empty,
        /// even if nothing was cleared. With an empty selection a message asks the user to select
        /// elements.
        /// </summary>
        private Result ClearPreviousSortDataFromElements()
        {
            Result result = Result.Cancelled;
            try
            {
                List<Element> seElements = SelectionUtils.GetSelectionElements(UiApp.ActiveUIDocument);

                if (!CollectionUtils.IsNullOrEmptyIList(seElements))
                {
                    ProgressUtilities.Show(Localization.GetString("commandClearPreviousSortDataFromElements"));
                    ProgressUtilities.InitCounter(seElements.Count, false);

                    int i = 1;
                    foreach (Element element in seElements)
                    {
                        // The status shows the 1-based position and the total, so three elements
                        // give positions 1, 2 and 3.
                        ProgressUtilities.SetStatus(string.Format(Localization.GetString("labelErasingMarkingInfoFromElement"), i, seElements.Count));
                        try
                        {
                            SMElementData data = SMElementData.Load(element);
                            if (data != null)
                            {
                                try
                                {
                                    // The schema is looked up by SMElementData's schema Guid, and
                                    // the entity of that schema is deleted from the element.
                                    Guid nGuid = new Guid(SMElementData.Schema_GUID);
                                    Schema schema = SchemaUtils.GetSchema(nGuid);
                                    element.DeleteEntity(schema);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        catch
                        {
                        }

                        i++;

                        ProgressUtilities.IncrementProgressCounter(false);
                    }
                    result = Result.Succeeded;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Localization.GetString("messagePleaseSelectElementForClear"),
                    Localization.GetString("messageBoxCaptionMessage"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            catch (Exception)
            {
                // ignored
            }
            // Runs on every path, including after an ignored exception, so the progress display
            // never stays open.
            ProgressUtilities.Hide();
            return result;
        }

        /// <summary>
        /// Opens the batch numbering configuration for the active document. An icon is passed only
        /// in smart documentation mode; otherwise it is null. The command succeeds when ShowConfig
        /// returns true.
        /// </summary>
        private Result ConfigureElementBatchNumbering()
        {
            Result result = Result.Cancelled;
            try
            {

                BitmapImage bitmapImage = null;
                if (ConfigAppDomain.IsSmartDocumentation())
                {
                    bitmapImage = new BitmapImage(new Uri("pack://application:,,,/BrinoNo.Revit.WPFStyles;component/Images/docx16.png", UriKind.RelativeOrAbsolute));
                }

                ElementBatchNumberingConfig batchNumbering = new ElementBatchNumberingConfig(new DocumentContainer(UiApp));
                var res = batchNumbering.ShowConfig(bitmapImage);

                if (res)
                {
                    result = Result.Succeeded;
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Opens the CLT batch numbering configuration for elements, keyed by the Guid string from
        /// BatchNumberingDataContextForCLT. When that lookup returns null, the literal name is used
        /// as the key.
        /// </summary>
        private Result ConfigureElementBatchNumberingExecCltElements()
        {
            Result result = Result.Cancelled;
            try
            {
                string guidString = BatchNumberingDataContextForCLT.GetCltElementsGUID();
                guidString = guidString ?? "CLT Elements";
                var batchNumbering = new ElementBatchNumberingConfig(new DocumentContainer(UiApp));
                var res = batchNumbering.ShowConfigWoodFramingCLT(guidString);

                if (res)
                {
                    result = Result.Succeeded;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Same as the elements variant, but keyed by the CLT types Guid, with its own literal name
        /// as the fallback.
        /// </summary>
        private Result ConfigureElementBatchNumberingExecCltTypes()
        {
            Result result = Result.Cancelled;
            try
            {
                string guidString = BatchNumberingDataContextForCLT.GetCltTypesGUID();
                guidString = guidString ?? "CLT Types";
                var batchNumbering = new ElementBatchNumberingConfig(new DocumentContainer(UiApp));
                var res = batchNumbering.ShowConfigWoodFramingCLT(guidString);

                if (res)
                {
                    result = Result.Succeeded;
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// One-shot callback checked by StartProtected. When set, it is invoked once, cleared, and
        /// followed by the configuration folder setup.
        /// </summary>
        public Action CalledFromCLT = null;
    }
}
