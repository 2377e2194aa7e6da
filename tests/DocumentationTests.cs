/*
 * Runs the documentation add-in end to end on a document built in the constructor: one level, a
 * plan of it and a beam type. Commands start through the documentation Core and its licence check.
 * Panel tasks are raised as external events and then run by raising Idling on the UI application.
 * Settings go to a temp folder through XDG_CONFIG_HOME. Process-wide AppDomain data keys are
 * cleared for each test and restored in Dispose, since the Core writes its paths there. The static
 * TestUser helpers supply transactions, dialog answers, message capture and console capture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Commands;
using BrinoNo.Revit.Documentation.Commands.AddModifyElements;
using BrinoNo.Revit.Documentation.UI.ViewModels;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Application;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingDimensioning.Common.Executors;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using BrinoNo.Revit.SmartViews.Starts;
using BrinoNo.Utilities.AppDomainUtils;
using Xunit;
using static BrinoNo.Tests.TestUser;
using Core = BrinoNo.Revit.Documentation.Core.Core;
using Selection = Autodesk.Revit.UI.Selection.Selection;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Tests
{
    /// <summary>
    /// A project with a level, a plan of it and beams (1 ft wide, 2 ft high) along X; the
    /// documentation tools' settings start empty in a folder of their own. Each job starts behind
    /// the licence check, where the documentation Core starts its command, and a panel's task runs
    /// as Revit runs it from the modeless panel: as an external event, when Revit is idle.
    /// </summary>
    public class DocumentationTests : IDisposable
    {
        private readonly string _settings = Path.Combine(Path.GetTempPath(), "BrinoNoTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The previous value is kept so Dispose can put it back, including when it was unset.
        /// </summary>
        private readonly string _xdgConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        private static readonly string[] SessionKeys =
        {
            "ApplicationData_ProductDOC2", "ApplicationData_SubProductDOC2", "ApplicationData_SubProductDOC2_HACK", "ApplicationData_SubProductDOC2CLT",
            "ApplicationData_ConfigsRootPath", "ApplicationData_ConfigsSmartViewsDimensioningRulePath",
            "PelreLiaRevitBidExtentionsDOC2.SpecialFolderForUserSpecificFiles", "PelreLiaRevitBidExtentionsDOC2.ComponentDisplayName"
        };

        /// <summary>
        /// Field initializers run before the constructor body, so this snapshot holds the values
        /// from before the keys are cleared.
        /// </summary>
        private readonly Dictionary<string, object> _session = SessionKeys.ToDictionary(x => x, x => AppDomain.CurrentDomain.GetData(x));
        private readonly Document _doc = new Document("Documentation", "");
        private readonly UIApplication _uiApp;
        private readonly Level _level;
        private readonly View _plan;
        private readonly FamilySymbol _beamType;

        public DocumentationTests()
        {
            // The settings root is derived from this variable; the Core test expects the
            // configurations root at <settings>/DOC2/DOCUMENTATION.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _settings);
            // The keys are cleared so that paths one test's Core set are not seen by the next; the
            // assembly disables parallel tests, which keeps this shared state consistent.
            foreach (string key in SessionKeys) AppDomain.CurrentDomain.SetData(key, null);
            var application = new Autodesk.Revit.ApplicationServices.Application();
            // The document is activated before UIApplication wraps the application; the tests
            // reach it later through _uiApp.ActiveUIDocument.
            application.Activate(_doc);
            _uiApp = new UIApplication(application);
            // Picks is static, so picks left over from an earlier test are dropped.
            Selection.Picks.Clear();
            _level = Change(() => Level.Create(_doc, 0));
            _plan = Change(() => _doc.AddElement(new ViewPlan { LevelId = _level.Id }));
            _beamType = Change(() => TestUser.BeamType(_doc));
            // View-scoped tasks such as dimensioning, tagging and isolating act on this plan.
            _doc.ActiveView = _plan;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _xdgConfigHome);
            // Every key is restored to its snapshot value, null included, so the process looks as
            // it did before the test.
            foreach (var pair in _session) AppDomain.CurrentDomain.SetData(pair.Key, pair.Value);
            if (Directory.Exists(_settings)) Directory.Delete(_settings, true);
        }

        /// <summary>
        /// Runs the change inside a transaction on _doc and returns its result; callers with
        /// nothing to return give back 0.
        /// </summary>
        private T Change<T>(Func<T> change) => TestUser.InTransaction(_doc, change);

        /// <summary>
        /// Places a beam starting at x = 0 at the given y, running the given length along X.
        /// </summary>
        private FamilyInstance AddBeam(double y, double length) => Change(() => TestUser.Beam(_doc, _level, _beamType, 0, y, length));

        /// <summary>
        /// Adapts a lambda to ICommandStart, so arbitrary test code can run where the Core would
        /// run a real command.
        /// </summary>
        private sealed class Job : ICommandStart
        {
            private readonly Func<UIApplication, Result> _start;

            public Job(Func<UIApplication, Result> start) { _start = start; }

            public Result Start(UIApplication uiApp) => _start(uiApp);
        }

        /// <summary>
        /// Starts the command where the licence check would, with the answers to the dialogs it shows.
        /// </summary>
        private Core Start(ICommandStart command, params Action<System.Windows.Forms.Form>[] answers)
        {
            var core = new Core(_uiApp, command);
            // AnswerDialogs feeds the given answers to the forms shown while the protected start
            // runs.
            CaptureConsole(() => AnswerDialogs(core.StartWithProtection, answers));
            return core;
        }

        /// <summary>
        /// Opens the panel's view model as its ribbon command does behind the licence check, with the
        /// Core as its settings injector.
        /// </summary>
        private IMovableMenuViewMainVM Open(Func<Core, IMovableMenuViewMainVM> panel)
        {
            IMovableMenuViewMainVM viewModel = null;
            Core core = null;
            // The lambda captures the variable core, which is assigned when the constructor
            // returns; the job runs only later, inside StartWithProtection, so core is set by
            // then.
            core = new Core(_uiApp, new Job(uiApp => { viewModel = panel(core); return Result.Succeeded; }));
            CaptureConsole(() => AnswerDialogs(core.StartWithProtection));
            // This is null if the job never ran.
            return viewModel;
        }

        /// <summary>
        /// Has Revit run the panel's task of that title the way the panel's button does.
        /// </summary>
        private void Run(IMovableMenuViewMainVM viewModel, string title, params Action<System.Windows.Forms.Form>[] answers)
        {
            // Single throws unless exactly one task has this title. Raise only queues the event,
            // and the handler runs when RaiseIdling fires below.
            ExternalEvent.Create(viewModel.CreateTaskActions().Single(x => x.Name == title)).Raise();
            CaptureConsole(() => AnswerDialogs(_uiApp.RaiseIdling, answers));
        }

        private void RunTask(Func<Core, IMovableMenuViewMainVM> panel, string title, params Action<System.Windows.Forms.Form>[] answers)
        {
            IMovableMenuViewMainVM viewModel = Open(panel);
            try
            {
                // The view model is disposed even if the task fails. Disposal has effects that are
                // checked: it clears isolation, and it sets the panels' static Disposed flags.
                Run(viewModel, title, answers);
            }
            finally
            {
                ((IDisposable)viewModel).Dispose();
            }
        }

        /// <summary>
        /// The dimensioning configuration measuring lengths along X, chosen last, in the dimensions
        /// folder of the configurations root.
        /// </summary>
        private void SaveLengthsConfiguration() => Start(new Job(uiApp =>
        {
            // This runs inside the started job, after the Core has published the configurations
            // root as AppDomain data.
            string configurations = Path.Combine(ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", null), "Dimensions");
            new ItemsProvider(uiApp, configurations, configurations, true).Provide().Save("1", new ElementMeasureRule { Name = "Lengths", MeasureVertical = false });
            // LastUsedConfigurationName names the rule saved above, so the panel uses the Lengths
            // configuration without asking.
            new ConfigurationFileRepository<AppSettings>(configurations).Save(new AppSettings { Name = "AppSettings", LastUsedConfigurationName = "Lengths" });
            return Result.Succeeded;
        }));

        /// <summary>
        /// Collects every dimension in the document, not just those in the plan.
        /// </summary>
        private List<Dimension> Dimensions() => new FilteredElementCollector(_doc).OfClass(typeof(Dimension)).Cast<Dimension>().ToList();

        [Fact]
        public void StartUpBuildsThePanelButtonsAndTheDeleteConfigsAndSettingsPulldownsOnTheDocumentationTab()
        {
            var application = new UIControlledApplication(new Autodesk.Revit.ApplicationServices.ControlledApplication());

            Result result = new BrinoNo.Revit.Documentation.Applications.StartUp().OnStartup(application);

            Assert.Equal(Result.Succeeded, result);
            // Single throws if the panel is missing on that tab or appears twice.
            IList<RibbonItem> items = application.GetRibbonPanels("T4R Document").Single(x => x.Name == "Smart Documentation").GetItems();
            // Only the last dot-separated part of each class name is compared, and the order of
            // the buttons is part of the expectation.
            Assert.Equal(new[] { "cViewsMainView", "cAssemblyViewsMainView", "cPredefinedDimensionsMainView", "cQuickDimensionsMainView",
                "cNumberingAndTagsMainView", "cImagesMainView", "cLegendsAndDataMainView", "cSheetsMainView" }, items.OfType<PushButton>().Select(x => x.ClassName.Split('.').Last()));
            Assert.Equal(new[]
            {
                "Delete: cDeleteViews cDisassemble cDeleteDimensionsInView cDeleteDimensions cDeleteTagsInView",
                "Configs: cViewsConfiguration cAssembliesConfiguration cDimensionElementsConfiguration cTagsConfiguration cRebarImageConfiguration cDistributeViewsOnSheetConfiguration",
                "Settings: cConfigurationFilesLocation cEHelp"
            }, items.OfType<PulldownButton>().Select(x => x.Name + ": " + string.Join(" ", x.GetItems().Select(b => b.ClassName.Split('.').Last()))));
        }

        [Fact]
        public void TheCoreRunsItsCommandOnlyBehindTheLicenceAndPointsEachToolAtItsFolderUnderTheConfigurationsRoot()
        {
            bool ran = false;
            var said = new List<string>();
            var refused = new Core(_uiApp, new Job(uiApp => { ran = true; return Result.Succeeded; }));
            // Start, unlike the StartWithProtection used by the helpers, is expected to refuse:
            // the job does not run, the result is Failed, and exactly one message mentions the
            // licence.
            AnswerDialogs(refused.Start, Note(said));
            Assert.False(ran);
            Assert.Equal(Result.Failed, refused.Result);
            Assert.Contains("licence", Assert.Single(said));

            var paths = new Dictionary<string, string>();
            Core core = Start(new Job(uiApp => Result.Succeeded));
            string root = ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", null);
            // Each setter repoints the current tool folder, so each one is called and read back
            // before the next setter runs.
            foreach (var set in new Dictionary<string, Action>
            {
                ["SmartSheets"] = core.SetSmartSheetsToolSettingsPath, ["SortMark"] = core.SetSortMarkToolSettingsPath,
                ["SmartAssemblies"] = core.SetSmartAssembliesToolSettingsPath, ["SmartDimensions"] = core.SetSmartDimensionsToolSettingsPath,
                [""] = core.SetCltToolSettings
            })
            {
                set.Value();
                paths[set.Key] = ApplicationData.GetApplicationDataAndToolFolder();
            }

            Assert.Equal(Result.Succeeded, core.Result);
            Assert.Equal(Path.Combine(_settings, "DOC2", "DOCUMENTATION"), root);
            Assert.True(Directory.Exists(Path.Combine(_settings, "DOC2", "Smart Documentation User Settings")));
            Assert.All(paths, x => Assert.Equal(Path.Combine(root, x.Key), x.Value));
            Assert.True(ConfigAppDomain.IsSmartDocumentation());
        }

        [Fact]
        public void TheViewsPanelOffersToDeleteTheMultiElementViewsAndDeletesThoseOfTheSelectedElement()
        {
            var first = AddBeam(0, 10);
            var second = AddBeam(3, 10);
            var views = Enumerable.Range(0, 2).Select(x => Change(() => (View)_doc.AddElement(new ViewSection()))).ToList();
            Change(() =>
            {
                foreach (var beam in new[] { first, second })
                    new SmartViewElementDataPerisistance(true).AddViewIdsSchemaToElement(beam, views.Select(x => x.Id).ToList(), "Default", "S1", first.Id);
                return 0;
            });
            // Only the first beam is selected, yet both shared views are expected to go.
            _uiApp.ActiveUIDocument.Selection.SetElementIds(new[] { first.Id });

            // Note records the text of the confirmation dialog; this test discards it.
            RunTask(core => new ViewsViewModel(), "Delete Multi-Element Views", Note(new List<string>()));

            Assert.All(views, x => Assert.Null(_doc.GetElement(x.Id)));
        }

        [Fact]
        public void TheAssembliesManagerIsolatesTheSelectedAssemblyInTheViewUntilItIsClosed()
        {
            var first = AddBeam(0, 10);
            var other = AddBeam(20, 10);
            // The assembly holds only the first beam, so the second is outside it.
            var assembly = Change(() => AssemblyInstance.Create(_doc, new List<ElementId> { first.Id }, new ElementId(BuiltInCategory.OST_StructuralFraming)));
            _uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { assembly.Id });
            IMovableMenuViewMainVM manager = Open(core => new ManageAssembliesAsyncVM(null, _uiApp));

            Run(manager, "Isolate Selected Assemblies");
            // Isolating the assembly hides every other element in the plan.
            Assert.True(other.IsHidden(_plan));
            Assert.False(first.IsHidden(_plan) || assembly.IsHidden(_plan));

            ((IDisposable)manager).Dispose();
            // Disposing the manager is expected to end the isolation.
            Assert.False(other.IsHidden(_plan));
        }

        [Fact]
        public void ThePredefinedDimensionsPanelDimensionsTheElementsOfTheViewByTheConfigurationInTheDimensionsFolderOfTheRoot()
        {
            AddBeam(0, 10);
            AddBeam(5, 6);
            SaveLengthsConfiguration();

            // The view model gets the Core, which serves the configuration paths.
            RunTask(core => new PredefinedDimensionsViewModel(core), "Dimension Elements in View");

            // One dimension is expected per beam, measuring its length: 10 and 6. Rounding to 6
            // places absorbs floating-point error, and sorting removes any dependence on creation
            // order.
            Assert.Equal(new[] { 6.0, 10.0 }, Dimensions().Select(x => Math.Round(x.Value.Value, 6)).OrderBy(x => x));
        }

        [Fact]
        public void TheQuickDimensionsPanelPointsTheDimensioningToolAtItsOwnSettingsBeforeItsLicenceCheck()
        {
            var said = new List<string>();

            // The task is expected to repoint the tool folder at SmartDimensions and then stop at
            // its own licence check with one message.
            RunTask(core => new QuickDimensionsViewModel(core), "Insert Dimensions", Note(said));

            Assert.Equal(Path.Combine(ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", null), "SmartDimensions"), ApplicationData.GetApplicationDataAndToolFolder());
            Assert.Contains("licence", Assert.Single(said));
        }

        /// <summary>
        /// The adapter a ribbon command of a pulldown hands to the Core.
        /// </summary>
        private static ICommandStart Adapter<TCommand>(string name) =>
            (ICommandStart)Activator.CreateInstance(typeof(TCommand).GetNestedType(name, BindingFlags.NonPublic));

        /// <summary>
        /// The family and its type both get the category, and the type is tied to the family by
        /// FamilyId.
        /// </summary>
        private FamilySymbol AddType(BuiltInCategory category) => Change(() =>
        {
            var family = _doc.AddElement(new Family());
            family.SetCategoryInternal(category);
            var type = _doc.AddElement(new FamilySymbol { FamilyId = family.Id });
            type.SetCategoryInternal(category);
            return type;
        });

        [Fact]
        public void ThePanelCommandsOpenTheirPanelOnTheFirstPress()
        {
            // Each entry gives the ribbon command to press, its view model's static Disposed flag,
            // and a way to reset that flag.
            var presses = new List<(Func<Core, ICommandStart> Press, Func<bool> Disposed, Action Close)>
            {
                (c => new LegendsAndDataAsyncMainView { FramingSettingsPathsInjectorCLT = c }, () => LegendsAndDataViewModel.Disposed, () => new LegendsAndDataViewModel(_uiApp, null).Dispose()),
                (c => new NumberingAndTagsAsyncMainView { FramingSettingsPathsInjectorCLT = c }, () => NumberingAndTagsViewModel.Disposed, () => new NumberingAndTagsViewModel(_uiApp, null).Dispose()),
                (c => new SheetsAsyncMainView { FramingSettingsPathsInjectorCLT = c }, () => SheetsViewModel.Disposed, () => new SheetsViewModel(null).Dispose()),
            };
            foreach (var panel in presses)
            {
                // Each panel is expected to start with no live view model.
                Assert.True(panel.Disposed());
                Core core = null;
                core = new Core(_uiApp, new Job(uiApp => panel.Press(core).Start(uiApp)));
                try
                {
                    // The panel's view model is made; its WPF window cannot be made here.
                    Assert.ThrowsAny<Exception>(() => CaptureConsole(core.StartWithProtection));
                    // The view model was built before the window failed, so the flag now reads not
                    // disposed.
                    Assert.False(panel.Disposed());
                }
                finally
                {
                    // Disposing a freshly built view model of the same type is expected to set the
                    // static flag back to disposed.
                    panel.Close();
                }
            }
        }

        [Fact]
        public void TheNumberingAndTagsPanelDeletesTheTagsOfTheActiveView()
        {
            var beam = AddBeam(0, 10);
            // A tag type of the framing-tag category has to exist before a beam can be tagged by
            // category.
            AddType(BuiltInCategory.OST_StructuralFramingTags);
            var tag = Change(() => IndependentTag.Create(_doc, _plan.Id, new Reference(beam), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, new XYZ(5, 1, 0)));

            RunTask(core => new NumberingAndTagsViewModel(_uiApp, core), "Delete Tags in View");

            Assert.Null(_doc.GetElement(tag.Id));
            // Only the tag is removed; the tagged beam stays.
            Assert.NotNull(_doc.GetElement(beam.Id));
        }

        [Fact]
        public void TheLegendsAndDataPanelStartsTheLegendToolWhoseLicenceRefusesIt()
        {
            var said = new List<string>();

            RunTask(core => new LegendsAndDataViewModel(_uiApp, core), "Load Sample Annotations", Note(said));

            Assert.Contains("licence", Assert.Single(said));
            // The refused tool loads no family with "Legend" in its name.
            Assert.Empty(new FilteredElementCollector(_doc).OfClass(typeof(Family)).Where(x => x.Name.Contains("Legend")));
        }

        [Fact]
        public void TheSheetsPanelDistributesTheSmartViewsOnANewSheetOfTheTitleBlock()
        {
            var views = Enumerable.Range(0, 2).Select(x => Change(() =>
            {
                // Each section has a 10 ft square crop box, which gives it a size to place on a
                // sheet.
                var view = _doc.AddElement(new ViewSection { CropBox = new BoundingBoxXYZ { Min = new XYZ(-5, -5, -5), Max = new XYZ(5, 5, 5) } });
                view.SetNameInternal("Section " + x);
                // The SmartViewInfo stored on the view is what marks it as a smart view for the
                // distribution task.
                new SmartViewInfo<SmartViewConfigItem>(new SmartViewConfigItem()).PersistOn(view);
                return view;
            })).ToList();
            var titleBlock = AddType(BuiltInCategory.OST_TitleBlocks);
            Change(() =>
            {
                // The title block's Width of 2 and Depth of 1.5 are the sheet area the views are
                // laid out in.
                titleBlock.AddParameter(new ExternalDefinition("Width", Guid.NewGuid(), SpecTypeId.Length, null), StorageType.Double, 2.0);
                titleBlock.AddParameter(new ExternalDefinition("Depth", Guid.NewGuid(), SpecTypeId.Length, null), StorageType.Double, 1.5);
                // The distribution task places viewports, and it needs a Viewport element type for
                // them.
                return _doc.AddElement(new ElementType { FamilyName = "Viewport" });
            });

            RunTask(core => new SheetsViewModel(core), "Distribute Views on Sheets");

            // Single checks that exactly one sheet was created.
            var sheet = new FilteredElementCollector(_doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().Single();
            // Both views are expected on the new sheet, each in a viewport; the viewports are
            // ordered by view id to compare them with the views as created.
            Assert.Equal(views.Select(x => x.Id), new FilteredElementCollector(_doc).OfClass(typeof(Viewport)).Cast<Viewport>().Where(x => x.SheetId == sheet.Id).Select(x => x.ViewId).OrderBy(x => x.IntegerValue));
        }

        [Fact]
        public void TheDeletePulldownDeletesTheDimensionsTheToolMadeInTheView()
        {
            AddBeam(0, 10);
            SaveLengthsConfiguration();
            // The dimension to delete is made by the tool itself, through the same panel task as
            // in the earlier test.
            RunTask(core => new PredefinedDimensionsViewModel(core), "Dimension Elements in View");
            Assert.Single(Dimensions());

            // Adapter finds the non-public nested ICommandStart of the ribbon command by name and
            // creates it, so the delete runs behind the Core as the pulldown runs it.
            Core core = Start(Adapter<cDeleteDimensionsInView>("DeleteDimensionsInView"));

            Assert.Equal(Result.Succeeded, core.Result);
            Assert.Empty(Dimensions());
        }

        [Fact]
        public void TheSettingsPulldownOpensTheHelpOfTheDocumentationTools()
        {
            string message = null;

            // The help command's output is read from the captured console text.
            string shown = CaptureConsole(() => new cEHelp().Execute(new ExternalCommandData(_uiApp), ref message, new ElementSet()));

            Assert.Contains("https://help.brinono.example/smart-documentation", shown);
        }
    }
}
