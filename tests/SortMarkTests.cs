/*
 * Drives the SortMark commands and their business logic end to end against an in-memory Revit
 * document. Each test builds elements inside a transaction and sets the UI selection. It then runs
 * a named command through Core with a list of form answers and checks the parameter values written
 * back. The constructor activates a new document, clears the static pick queue, initialises the
 * application-domain keys and saves path settings under a temporary folder unique to the instance.
 * Run, Choose and Ok together answer modal forms, passed in the order the dialogs are expected to
 * appear. The later tests build the one-by-one, batch and QR view models directly instead of going
 * through a command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Selection = Autodesk.Revit.UI.Selection.Selection;
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.Common.Model;
using BrinoNo.CommonControls;
using BrinoNo.CommonControls.DTO;
using BrinoNo.CommonControls.UI.ItemsMapping;
using BrinoNo.ElementExtentions;
using BrinoNo.Repository.Configuration.Interfaces;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData;
using BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering;
using BrinoNo.Revit.SortMark.BuisnessLogic.BatchNumbering.Persistance;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Providers;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Services;
using BrinoNo.Revit.SortMark.BuisnessLogic.QrBarcode;
using BrinoNo.Revit.SortMark.BuisnessLogic.UI.ViewModels;
using BrinoNo.Revit.SortMark.Dto;
using BrinoNo.Utilities.AppDomainUtils;
using Xunit;
using static BrinoNo.Tests.TestUser;
using Core = BrinoNo.Revit.SortMark.Core.Core;

namespace BrinoNo.Tests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own document, application
    /// and configuration folder through the constructor and the field initialisers.
    /// </summary>
    public class SortMarkTests
    {
        /// <summary>
        /// Every element a test creates goes into this document, which the constructor makes the
        /// active one.
        /// </summary>
        private readonly Document _doc = new Document("Sort mark project");
        private readonly UIApplication _uiApp;
        /// <summary>
        /// A Guid in "N" format is 32 hex digits without hyphens, so the folder name is unique and
        /// saved configurations from one test instance do not show up in another.
        /// </summary>
        private readonly string _configs = Path.Combine(Path.GetTempPath(), "BrinoNoTests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Order matters here: the document is activated before the UIApplication wraps the
        /// application, and the path settings are saved before any command or repository reads
        /// them.
        /// </summary>
        public SortMarkTests()
        {
            var application = new Autodesk.Revit.ApplicationServices.Application();
            application.Activate(_doc);
            _uiApp = new UIApplication(application);
            // Picks is static and outlives a test instance, so any picks left queued by an earlier
            // test must be removed before this one queues its own.
            Selection.Picks.Clear();
            // "DOC2" and "SortMark" are the same keys the grid test passes to
            // ApplicationData.SerializeXml, so settings written there are found by the commands.
            ConfigAppDomain.InitAppDomain("en", "DOC2", "SortMark", "");
            Directory.CreateDirectory(_configs);
            // Builds the path settings rooted at the temporary folder and saves them at once, so
            // configuration lookups made by later commands start from a saved file.
            var paths = ConfigurationPathConfig.GetSettings(false, _configs, true);
            paths.Save();
            Core.UiApp = _uiApp;
            // The plan view is created inside a transaction and set as the active view, because
            // some commands read the active view.
            _doc.ActiveView = Model(() => _doc.AddElement(new ViewPlan()));
        }

        /// <summary>
        /// Builds a Core for the action name and runs StartWithProtection with the given answers.
        /// It returns the result the command left on core, such as Succeeded or Cancelled.
        /// </summary>
        private Result Run(string action, params Action<Form>[] answers)
        {
            var core = new Core { Action = action };
            // UiApp and TransactionGroupName are static, so they are reset on every run in case
            // another test changed them.
            Core.UiApp = _uiApp;
            Core.TransactionGroupName = action;
            // AnswerDialogs runs inside CaptureConsole, so anything the dialogs print ends up in
            // Shown. The dialog list is kept in Dialogs.
            Shown = CaptureConsole(() => Dialogs = AnswerDialogs(core.StartWithProtection, answers));
            return core.Result;
        }

        /// <summary>
        /// Shown and Dialogs hold only the output of the most recent Run, because each call
        /// overwrites them.
        /// </summary>
        private string Shown;
        private List<string> Dialogs;

        /// <summary>
        /// Returns an answer that finds the first DataGridView anywhere in the form, selects the
        /// first row having a cell whose text equals value exactly, and closes the form with OK.
        /// For example, Choose("Comments") selects the row that lists the Comments parameter. If
        /// there is no grid or no matching row, First throws and the test fails.
        /// </summary>
        private static Action<Form> Choose(string value)
        {
            return form =>
            {
                DataGridView grid = Controls(form).OfType<DataGridView>().First();
                // Clearing first leaves only the matching row selected, so a row the form selected
                // by default is not read along with it.
                grid.ClearSelection();
                grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells.Cast<DataGridViewCell>().Any(c => c.Value?.ToString() == value)).Selected = true;
                form.DialogResult = DialogResult.OK;
                form.Close();
            };
        }

        /// <summary>
        /// Accepts whatever the form shows by default.
        /// </summary>
        private static readonly Action<Form> Ok = form => { form.DialogResult = DialogResult.OK; form.Close(); };

        /// <summary>
        /// Walks the control tree depth first. Each control is yielded before its own children, so
        /// nested grids are found too.
        /// </summary>
        private static IEnumerable<Control> Controls(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        /// <summary>
        /// Every change to the document goes through this wrapper, because the document expects
        /// changes to be made inside a transaction.
        /// </summary>
        private T Model<T>(Func<T> create) => TestUser.InTransaction(_doc, create);

        /// <summary>
        /// Adds a door family instance with a text Level, an empty Comments value and an empty
        /// built-in Mark. Because it adds an element, callers invoke it inside Model.
        /// </summary>
        private Element Door(string level, bool handFlipped = false, bool facingFlipped = false)
        {
            var door = _doc.AddElement(new FamilyInstance());
            door.SetCategoryInternal(BuiltInCategory.OST_Doors);
            door.HandFlipped = handFlipped;
            door.FacingFlipped = facingFlipped;
            door.AddParameter(new InternalDefinition("Level", BuiltInParameter.INVALID, SpecTypeId.String.Text, null), StorageType.String, level);
            door.AddParameter(new InternalDefinition("Comments", BuiltInParameter.INVALID, SpecTypeId.String.Text, null), StorageType.String, "");
            door.AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "");
            return door;
        }

        /// <summary>
        /// LookupParameter returns null for a missing name, so this throws when the element lacks
        /// the parameter.
        /// </summary>
        private static string Text(Element e, string name) => e.LookupParameter(name).AsString();

        [Fact]
        public void HostPrintsTheDockMenuWithHelpAndTheLicenceRefusesAPressedCommand()
        {
            // Runs the add-in host for the assembly and presses the "Sort Grids" button. The
            // licence check refuses the command, so no success line is printed and the host exits
            // with code 1.
            string output = HostTests.RunHost("022_BrinoNoRevitSortMarkBuisnessLogi", "BrinoNo.Revit.SortMark", "Sort Grids", out int exitCode);

            foreach (string group in new[] { "Configure Paths", "Renumber Elements", "Orientation/Swing", "Calculate", "Help" })
                Assert.Contains($"Group \"{group}\"", output);
            Assert.Contains("class=BrinoNo.Revit.SortMark.Commands.cAbout", output);
            Assert.Contains("licence", output);
            Assert.DoesNotContain("Result: Succeeded", output);
            Assert.Equal(1, exitCode);
        }

        [Fact]
        public void ChosenConfigurationFolderIsSavedAndReadBack()
        {
            // The network folder lies inside the temporary folder, so the test never touches a
            // real share.
            string network = Path.Combine(_configs, "network");
            var settings = ConfigurationPathConfig.GetSettings(true, _configs, false);
            // The selection moves from the first path entry to the second, whose text is then set
            // to the network folder.
            settings.PathViewModels[0].IsSelected = false;
            settings.PathViewModels[1].IsSelected = true;
            settings.PathViewModels[1].PathText = network;
            settings.Save();

            Assert.Equal(network, ConfigurationPathConfig.GetSettings(true, _configs, false).GetPath());
            // Core resolves the same saved location for metric units, which shows that commands
            // read what the settings dialog saved.
            Assert.Equal(network, Core.GetActiveConfigurationsLocation(DisplayUnit.METRIC));
        }

        [Fact]
        public void GridsAreRenumberedAndAGridSelectionKeepsItsNewNames()
        {
            // The first grid is vertical at x=20, the second vertical at x=5, and the third
            // horizontal at y=10.
            var grids = Model(() => new[]
            {
                Grid.Create(_doc, Line.CreateBound(new XYZ(20, 0, 0), new XYZ(20, 50, 0))),
                Grid.Create(_doc, Line.CreateBound(new XYZ(5, 0, 0), new XYZ(5, 50, 0))),
                Grid.Create(_doc, Line.CreateBound(new XYZ(0, 10, 0), new XYZ(50, 10, 0))),
            });
            // Renaming each grid from its Id gives unique names that differ from the expected
            // results, so the assertions can only pass if the command renamed the grids.
            Model(() => { foreach (Grid g in grids) g.Name = "G" + g.Id.IntegerValue; return 0; });
            var settings = new BrinoNo.Revit.Extentions.Common.Controls.SortGrids.SortGridsXmlObject();
            // Vertical grids start at "1" and horizontal grids at "A". previouslySelectedSettings
            // names both groups, so the command runs without showing a dialog.
            settings.Add("V", new BrinoNo.Revit.Extentions.Common.Controls.SortGrids.SortGridsSettings("V", "1", false, false, true));
            settings.Add("H", new BrinoNo.Revit.Extentions.Common.Controls.SortGrids.SortGridsSettings("H", "A", false, false, true));
            settings.previouslySelectedSettings = "V,H";
            ApplicationData.SerializeXml(settings, BrinoNo.Revit.Extentions.Common.Controls.SortGrids.FormSortGrids.XmlFileName, "DOC2", "SortMark");

            Assert.Equal(Result.Succeeded, Run("cSortGrids"));
            // The vertical grids are expected to be numbered by increasing X: x=5 becomes "1" and
            // x=20 becomes "2". The single horizontal grid becomes "A".
            Assert.Equal(new[] { "2", "1", "A" }, grids.Select(g => g.Name).ToArray());

            // The names are reset, and the same grids are then run through the general element
            // command as a selection. The expected names are identical, so the saved grid settings
            // apply there as well.
            Model(() => { foreach (Grid g in grids) g.Name = "G" + g.Id.IntegerValue; return 0; });
            _uiApp.ActiveUIDocument.Selection.SetElementIds(grids.Select(g => g.Id).ToList());
            Assert.Equal(Result.Succeeded, Run("cSortElements"));
            Assert.Equal(new[] { "2", "1", "A" }, grids.Select(g => g.Name).ToArray());
        }

        [Fact]
        public void SelectedDoorsAreNumberedIntoTheChosenParameter()
        {
            // The doors are on levels L1, L2 and L1, and all three are selected before the command
            // runs.
            var doors = Model(() => new[] { Door("L1"), Door("L2"), Door("L1") });
            _uiApp.ActiveUIDocument.Selection.SetElementIds(doors.Select(d => d.Id).ToList());

            var said = new List<string>();
            // The answers, in order: pick the Comments parameter, accept the next form, and record
            // the final message in said.
            Assert.Equal(Result.Succeeded, Run("cSortElements", Choose("Comments"), Ok, Note(said)));

            // Numbers follow creation order, 1 to 3, with no grouping by level, because no
            // configuration groups them.
            Assert.Equal(new[] { "1", "2", "3" }, doors.Select(d => Text(d, "Comments")).ToArray());
            Assert.Contains(said, s => s.Contains("3 elements of category 'Doors' were written to parameter 'Comments'"));
        }

        [Fact]
        public void RoomsAreNumberedAndAnEmptyCategoryIsRefused()
        {
            var said = new List<string>();
            // With no rooms in the model, the command stops with Cancelled and shows the
            // empty-category message before any parameter form appears.
            Assert.Equal(Result.Cancelled, Run("cSortRooms", Note(said)));
            Assert.Contains(said, s => s.Contains("The model has no elements of this category."));

            var rooms = Model(() => Enumerable.Range(0, 2).Select(i =>
            {
                var room = _doc.AddElement(new Autodesk.Revit.DB.Architecture.Room());
                room.AddParameter(new InternalDefinition("Comments", BuiltInParameter.INVALID, SpecTypeId.String.Text, null), StorageType.String, "");
                return room;
            }).ToArray());
            // Once two rooms with a Comments parameter exist, the same command numbers them 1 and
            // 2.
            Assert.Equal(Result.Succeeded, Run("cSortRooms", Choose("Comments"), Ok));
            Assert.Equal(new[] { "1", "2" }, rooms.Select(r => Text(r, "Comments")).ToArray());
        }

        [Fact]
        public void DoorSwingAndMirroredStateAreWritten()
        {
            // Door 0 has no flips, door 1 is hand-flipped and then marked Mirrored, and door 2 is
            // both hand-flipped and facing-flipped.
            var doors = Model(() => new[] { Door("L1"), Door("L1", handFlipped: true), Door("L1", true, true) });
            ((FamilyInstance)doors[1]).Mirrored = true;

            // Nothing is selected here, yet all three doors are written, so this command works on
            // the doors of the model without a selection.
            Assert.Equal(Result.Succeeded, Run("cWriteSwingDirection", Choose("Comments")));
            // A hand flip alone gives "Right" for door 1. Door 2 has both flips and gives "Left",
            // the same as the unflipped door 0.
            Assert.Equal(new[] { "Left", "Right", "Left" }, doors.Select(d => Text(d, "Comments")).ToArray());

            _uiApp.ActiveUIDocument.Selection.SetElementIds(doors.Select(d => d.Id).ToList());
            Assert.Equal(Result.Succeeded, Run("cWriteHandFlipOrientation", Choose("Comments")));
            // Only door 1, the one marked Mirrored, is reported as flipped or mirrored. Door 2,
            // which has both flips but is not mirrored, is reported as not flipped.
            Assert.Equal(new[] { "Not Flipped/Mirrored", "Flipped/Mirrored", "Not Flipped/Mirrored" }, doors.Select(d => Text(d, "Comments")).ToArray());
        }

        [Fact]
        public void WallOrientationIsWrittenAsACompassDirection()
        {
            // The two walls run from the origin along +X and along +Y, so they face different
            // directions.
            var walls = Model(() => new[] { new XYZ(10, 0, 0), new XYZ(0, 10, 0) }.Select(end =>
            {
                Wall wall = _doc.AddElement(new Wall());
                wall.Location = new LocationCurve(Line.CreateBound(XYZ.Zero, end));
                wall.AddParameter(new InternalDefinition("Comments", BuiltInParameter.INVALID, SpecTypeId.String.Text, null), StorageType.String, "");
                return wall;
            }).ToArray());
            _uiApp.ActiveUIDocument.Selection.SetElementIds(walls.Select(w => w.Id).ToList());

            Assert.Equal(Result.Succeeded, Run("cWriteOrientation", Choose("Comments")));
            Assert.Equal(walls.Select(w => Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationServices.GetDirection(w.Orientation)).ToArray(),
                walls.Select(w => Text(w, "Comments")).ToArray());
            Assert.NotEqual(Text(walls[0], "Comments"), Text(walls[1], "Comments"));
        }

        [Fact]
        public void OrientationIsWrittenToTheCategoryPickedInPlaceOfASelectionOfAnotherCategory()
        {
            var walls = Model(() => new[] { new XYZ(10, 0, 0), new XYZ(0, 10, 0) }.Select(end =>
            {
                Wall wall = _doc.AddElement(new Wall());
                wall.Location = new LocationCurve(Line.CreateBound(XYZ.Zero, end));
                wall.AddParameter(new InternalDefinition("Comments", BuiltInParameter.INVALID, SpecTypeId.String.Text, null), StorageType.String, "");
                return wall;
            }).ToArray());
            // The rooms have no Comments parameter. Selecting them makes the command ask for a
            // category, and the test answers with Walls.
            var rooms = Model(() => Enumerable.Range(0, 2).Select(i => _doc.AddElement(new Autodesk.Revit.DB.Architecture.Room())).ToArray());
            _uiApp.ActiveUIDocument.Selection.SetElementIds(rooms.Select(r => r.Id).ToList());

            // The answers, in order: the category grid gets Walls, the parameter grid gets
            // Comments, and a final form is accepted.
            Assert.Equal(Result.Succeeded, Run("cWriteOrientation", Choose("Walls"), Choose("Comments"), Ok));
            Assert.Equal(walls.Select(w => Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationServices.GetDirection(w.Orientation)).ToArray(),
                walls.Select(w => Text(w, "Comments")).ToArray());
        }

        [Fact]
        public void StoredSortDataIsClearedFromTheSelection()
        {
            // The schema uses SMElementData's GUID and a "Data" field, so SMElementData.Load finds
            // the entity stored on each door.
            Schema schema = BrinoNo.ElementUtils.ExtensibleStorageUtils.SchemaUtils.GetOrCreateSchema("SortData", new Guid(SMElementData.Schema_GUID), "Data", "");
            var doors = Model(() =>
            {
                var made = new[] { Door("L1"), Door("L1") };
                foreach (Element d in made)
                {
                    var entity = new Entity(schema);
                    entity.Set("Data", "1");
                    d.SetEntity(entity);
                }
                return made;
            });
            Assert.NotNull(SMElementData.Load(doors[0]));

            // With nothing selected, the command ends Cancelled after the form is accepted, and
            // the stored data stays on the door.
            Assert.Equal(Result.Cancelled, Run("cClearPreviousSortDataFromElements", Ok));
            Assert.NotNull(SMElementData.Load(doors[0]));

            _uiApp.ActiveUIDocument.Selection.SetElementIds(new List<ElementId> { doors[0].Id });
            // With only door 0 selected, its data is removed while door 1 keeps its entity, so
            // clearing is limited to the selection.
            Assert.Equal(Result.Succeeded, Run("cClearPreviousSortDataFromElements"));
            Assert.Null(SMElementData.Load(doors[0]));
            Assert.NotNull(SMElementData.Load(doors[1]));
        }

        [Fact]
        public void CltBatchSetupPairIsSavedAndReadBackWithoutASubProduct()
        {
            // Clears the sub-product setting, so the CLT pair is saved and read back with no
            // sub-product applied.
            ConfigAppDomain.SetValue("ApplicationData_SubProductDOC2CLT", "");
            var context = new BatchNumberingDataContextForCLT(null, new DocumentContainer(_uiApp), null, null, null, null)
            {
                NumberElementsGUID = "elements-guid",
                NumberTypesGUID = "types-guid",
            };
            // The pair of GUIDs is saved on close. The static getters then read both values back
            // without needing a context.
            context.SaveCLTConfigsOnClose();

            Assert.Equal("elements-guid", BatchNumberingDataContextForCLT.GetCltElementsGUID());
            Assert.Equal("types-guid", BatchNumberingDataContextForCLT.GetCltTypesGUID());
        }

        [Fact]
        public void SavingTheBatchSetupLeavesOutARowWithNothingPickedAndKeepsTheRowsAfterIt()
        {
            // There are two real categories. The middle row below has neither a category nor a
            // configuration picked.
            Category doors = Category.GetCategory(_doc, BuiltInCategory.OST_Doors), walls = Category.GetCategory(_doc, BuiltInCategory.OST_Walls);
            var categories = new List<DisplayModel<Category>> { new DisplayModel<Category>("doors", doors.Name, doors), new DisplayModel<Category>("walls", walls.Name, walls) };
            var rows = new List<MapToItemViewModel<Category, IConfiguration>>
            {
                new MapToItemViewModel<Category, IConfiguration>(null, categories, categories[0], new DisplayModel<IConfiguration>("door-guid", "Doors", new SMConfig { GUID = "door-guid" })),
                new MapToItemViewModel<Category, IConfiguration>(null, categories, null, null),
                new MapToItemViewModel<Category, IConfiguration>(null, categories, categories[1], new DisplayModel<IConfiguration>("wall-guid", "Walls", new SMConfig { GUID = "wall-guid" })),
            };

            // CollectConfiguration turns the rows into config items. The empty middle row is
            // dropped, and the rows on either side keep their order.
            ElementsBatchNumeringConfiguration saved = new ElementBatchNumberingConfig(new DocumentContainer(_uiApp))
                .CollectConfiguration(new MapToItemsViewModel<Category, IConfiguration>(rows, null, "", "", ""));

            Assert.Equal(new[] { doors.Id.IntegerValue, walls.Id.IntegerValue }, saved.BatchNumberingConfigItems.Select(x => x.CategoryId));
            Assert.Equal(new[] { "door-guid", "wall-guid" }, saved.BatchNumberingConfigItems.Select(x => x.ConfigurationGuid));
        }

        /// <summary>
        /// Places two doors. The first is at 1000 mm by 2000 mm in X and Y, since 1000/304.8 feet
        /// equals 1000 mm, at Z=3 feet. The second is at the origin in plan with Z=1 foot. Each
        /// door gets a length parameter "Top" set to 0.
        /// </summary>
        private Element[] PlacedDoors()
        {
            return Model(() => new[] { new XYZ(1000 / 304.8, 2000 / 304.8, 3), new XYZ(0, 0, 1) }.Select(point =>
            {
                Element door = Door("L1");
                door.Location = new LocationPoint(point);
                door.AddParameter(new InternalDefinition("Top", BuiltInParameter.INVALID, SpecTypeId.Length, null), StorageType.Double, 0.0);
                return door;
            }).ToArray());
        }

        [Fact]
        public void TopElevationAndStartCoordinatesAreWritten()
        {
            Element[] doors = PlacedDoors();
            _uiApp.ActiveUIDocument.Selection.SetElementIds(doors.Select(d => d.Id).ToList());

            // The answers choose the Top parameter as target, then the project top-elevation
            // option. The expected values of 10.0 and 8.0 feet are two apart, like the Z values 3
            // and 1.
            Assert.Equal(Result.Succeeded, Run("cCalculateElevations", Choose("Top"), Choose("Top elevation, project")));
            Assert.Equal(new[] { 10.0, 8.0 }, doors.Select(d => d.LookupParameter("Top").AsDouble()).ToArray());

            Assert.Equal(Result.Succeeded, Run("cCalculateCoordinates", Choose("Comments"), Choose("Project coordinates of the start point")));
            // Coordinates are written in millimetres. For example, Z=3 feet times 304.8 gives
            // 914.4, and Z=1 foot gives 304.8, while X and Y come back as 1000 and 2000.
            Assert.Equal(new[] { "X=1000; Y=2000; Z=914.4", "X=0; Y=0; Z=304.8" }, doors.Select(d => Text(d, "Comments")).ToArray());
        }

        /// <summary>
        /// Creates the repository's single doors configuration, which writes to Comments, and
        /// groups it by Level. It puts Level with a "-" separator in front of the mark and saves it
        /// as "One by one", so marks read like "L1-1". Single throws if the repository does not
        /// hold exactly one configuration.
        /// </summary>
        private SMConfig SaveOneByOneConfig(Category doors, List<Element> elements)
        {
            var repository = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig.SMConfigRepository(_configs, doors, "Comments", false, false, SmConfigType.ForType);
            SMConfig config = repository.Configurations.Single().Item;
            SMParameters parameters = BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers.SMParameterAnalizer.CollectParameters(config, elements);
            SMParameter level = parameters.Find(p => p.DisplayName == "Level");
            config.ParamsGroupBy.Add(level);
            config.Mark.Insert(0, new SMMarkPart(level, "", "-"));
            return repository.SaveAs(repository.Configurations.Single(), "One by one").Item;
        }

        /// <summary>
        /// Builds a marking window for the category of first. The current configuration and the
        /// last numbers come from the document. The marked list holds door instances that carry
        /// one-by-one number info. Every call builds new providers, but they read the same
        /// document, so numbers stored by one window are seen by the next.
        /// </summary>
        private BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.ViewModels.OneByOneMarkingViewModel MarkingWindow(Element first)
        {
            var docH = new DocumentContainer(_uiApp);
            var numbers = new SMOneByOneElementNumberSchemaProvider();
            var repositories = new SMConfigsRepositoryProvider(docH);
            SMConfigsWithLastNumberProviderResult configs = new SMConfigsWithLastNumberForCategoryProvider(docH, repositories, numbers).Provide(first);
            var marked = new BrinoNo.Common.ValueProviders.Implementations.ElementValues.ElementsProviderByElementFilerProvider(docH,
                new BrinoNo.BimCore.Services.ElementFilterProviders.CategoryNotTypeElementsFilterProvider().Provide(new[] { BuiltInCategory.OST_Doors }),
                new BrinoNo.Common.Filtering.Implementations.Filters.ElementFilters.ElementPredicateFilter(numbers.Provide().HasInfo));
            return new BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.ViewModels.OneByOneMarkingViewModel(docH, first, first.Category,
                new BrinoNo.Common.Excecutors.Implementations.ActionExecutor(_uiApp), numbers, configs.CurrentConfig, configs.AvailabelConfigs, marked,
                new MarkedElementViewModelsProvider(docH, marked, numbers), new OneByOneElementMarker(docH, repositories, numbers),
                new BrinoNo.CommonControls.UI.DialogService.MessageDialogService());
        }

        [Fact]
        public void PickedElementsAreMarkedOneByOnePerGroupAndTheNumberingResumes()
        {
            // There are three doors on L1 and one on L2. Door 3 is left unpicked in the first
            // session.
            Element[] doors = Model(() => new[] { Door("L1"), Door("L2"), Door("L1"), Door("L1") });
            SMConfig config = SaveOneByOneConfig(doors[0].Category, doors.ToList());

            var window = MarkingWindow(doors[0]);
            Assert.Equal(config.ConfigurationGUID, window.CurrentConfig.Config.ConfigurationGUID);
            // The two queued picks are used up, in order, by the pick prompts of the marking
            // session.
            Selection.Picks.Enqueue(new[] { doors[1].Id });
            Selection.Picks.Enqueue(new[] { doors[2].Id });
            window.StartMarkingCommand.Execute(null);
            Assert.Equal("", Text(doors[1], "Comments"));
            var said = new List<string>();
            CaptureConsole(() => AnswerDialogs(_uiApp.RaiseIdling, Note(said)));

            // Door 0, the window's own element, gets L1-1. Picked door 1 starts its own group at
            // L2-1, and door 2 continues L1 as L1-2.
            Assert.Equal(new[] { "L1-1", "L2-1", "L1-2", "" }, doors.Select(d => Text(d, "Comments")).ToArray());
            Assert.Equal(new[] { "L1-1", "L1-2", "L2-1" }, window.MarkedElements.Select(m => m.Mark).OrderBy(m => m).ToArray());
            Assert.Equal(2, new SMOneByOneElementNumberSchemaProvider().Provide().GetInfo(doors[2]).AssignedNumber);
            var stored = SMOneByOneLastConfigNumberSchema.GetSMOneByOneLastConfigByConfig(_doc, config, false);
            // The highest stored number is 2, from the L1 group.
            Assert.Equal(2, stored.LastNumbers.Values.Max());

            // A later session goes on from the stored numbers of the group; an element already
            // numbered under that record is passed over, and Esc at the pick ends with nothing marked.
            CaptureConsole(() => AnswerDialogs(() => MarkingWindow(doors[3]).StartMarking(), Note(said)));
            // A new window for door 3 continues the L1 group from the stored last number 2, so it
            // gets L1-3.
            Assert.Equal("L1-3", Text(doors[3], "Comments"));
            // Door 1 already has a number, so it keeps L2-1. With no picks queued, the pick ends
            // on Esc and the session reports 0 processed.
            string shown = CaptureConsole(() => AnswerDialogs(() => MarkingWindow(doors[1]).StartMarking(), Note(said)));
            Assert.Equal("L2-1", Text(doors[1], "Comments"));
            Assert.Contains("Esc", shown);
            Assert.Contains("0 elements of category 'Doors' were processed.", said.Last());
        }

        [Fact]
        public void EachMarkingClickOfOneWindowCountsOnlyWhatItMarked()
        {
            // All three doors are on L1. A single window is reused for three clicks.
            Element[] doors = Model(() => new[] { Door("L1"), Door("L1"), Door("L1") });
            SaveOneByOneConfig(doors[0].Category, doors.ToList());
            var window = MarkingWindow(doors[0]);
            var said = new List<string>();
            // The first click marks the window's door plus doors[1], the second click only
            // doors[2], and the null entry queues no pick, so the third click marks nothing.
            foreach (Element picked in new[] { doors[1], doors[2], null })
            {
                if (picked != null) Selection.Picks.Enqueue(new[] { picked.Id });
                CaptureConsole(() => AnswerDialogs(window.StartMarking, Note(said)));
            }

            Assert.Equal(new[] { "L1-1", "L1-2", "L1-3" }, doors.Select(d => Text(d, "Comments")).ToArray());
            // Each message is cut at " of" to keep the count per click: 2, then 1, then 0.
            Assert.Equal(new[] { "2 elements", "1 elements", "0 elements" }, said.Select(s => s.Substring(0, s.IndexOf(" of"))).ToArray());
        }

        [Fact]
        public void QrCodesAreMadeOncePerDistinctTextAndSetOnTheElements()
        {
            // Doors 0 and 2 share level L1, so they give the same code text. Each door has an
            // image parameter "Code" that starts with no image.
            Element[] doors = Model(() => new[] { "L1", "L2", "L1" }.Select(level =>
            {
                Element door = Door(level);
                door.AddParameter(new InternalDefinition("Code", BuiltInParameter.INVALID, SpecTypeId.Reference.Image, null), StorageType.ElementId, ElementId.InvalidElementId);
                return door;
            }).ToArray());
            // The mark goes to Code and its text is "D-" followed by the Level value, for example
            // "D-L1".
            var config = new QrBarcodeConfiguration
            {
                CategoryId = (int)BuiltInCategory.OST_Doors,
                MarkParameter = new EntryGuidAndName { Guid = "Instance:Code" },
                SortMarkParts = new List<QrBarcodeSortMarkPart> { new QrBarcodeSortMarkPart { Guid = "Instance:Level", Prefix = "D-" } },
            };

            var data = new QrBarcodeDataProvider(new DocumentContainer(_uiApp));
            // The image-parameter filter has to accept a door, since generation only works on
            // elements that have such a parameter.
            Assert.True(QrBarcodeDataProvider.ConstructImageParameterFilter().Belongs(doors[0]));
            QrBarcodeManager manager = data.ConvertQrBarcodeConfigToParamInfo(config);
            bool done = false;
            // Generation runs inside a transaction, and the single form it shows is accepted.
            AnswerDialogs(() => Model(() => done = manager.GenerateQrBarcodes(data.CachedCategoryAndElements[BuiltInCategory.OST_Doors].Elements)), Ok);

            Assert.True(done);
            var images = doors.Select(d => _doc.GetElement(d.LookupParameter("Code").AsElementId()) as ImageType).ToArray();
            // Images are named after their text with ".png". Both L1 doors point to the same
            // ImageType, so the model holds 2 images, not 3.
            Assert.Equal(new[] { "D-L1.png", "D-L2.png", "D-L1.png" }, images.Select(i => i.Name).ToArray());
            Assert.Same(images[0], images[2]);
            Assert.Equal(2, new FilteredElementCollector(_doc).OfClass(typeof(ImageType)).GetElementCount());

            // With the images already in the model, every element is written and listed as marked.
            var marked = new List<IBimElement>();
            var filtered = new List<IBimElement>();
            var notMarked = new List<Tuple<IBimElement, RenumberSetParameterResult>>();
            // This overload runs with the images already in the model and fills the ref lists. All
            // 3 doors are expected in marked.
            Assert.True(Model(() => manager.GenerateQrBarcodes(data.CachedCategoryAndElements[BuiltInCategory.OST_Doors].Elements, ref marked, ref filtered, ref notMarked, false)));
            Assert.Equal(3, marked.Count);
        }

        [Fact]
        public void SavedQrSetupKeepsItsParts()
        {
            var events = new Prism.Events.EventAggregator();
            // The repository for metric doors writes the mark into Code. The view model shares its
            // event aggregator, so saves made through the repository reach the view model.
            var repository = QrBarcodeConfiguration.ConstructRepositoryManager(DisplayUnit.METRIC, "OST_Doors", events, new EntryGuidAndName { Guid = "Instance:Code" });
            var vm = new QrBarcodeMainViewModel(new DocumentContainer(_uiApp), repository, events, Category.GetCategory(_doc, BuiltInCategory.OST_Doors), null, null, null, null);
            // ViewLoaded has to run first, because it fills Parameters, and index 0 is taken from
            // that list.
            vm.ViewLoaded();
            vm.Parts.Add(new NumberingPart<ParamInfo>(vm.Parameters[0], 0, 1, "D-", "", false, "", 0, 0, 0, false, false));
            repository.SaveCommand.Execute(null);

            // The saved configuration is read back through the static getter, and its single part
            // still has the "D-" prefix.
            Assert.Equal("D-", QrBarcodeConfiguration.GetAllConfigurations(DisplayUnit.METRIC, "OST_Doors").Result.Single().SortMarkParts.Single().Prefix);
        }

        [Fact]
        public void HelpOpensTheHelpAddressAndAboutShowsTheComponent()
        {
            Result help = Result.Failed, about = Result.Failed;
            string shown = CaptureConsole(() =>
            {
                // Help is expected to print an open-link line and return Succeeded. About shows a
                // dialog with the product version and returns Cancelled.
                help = new BrinoNo.Revit.SortMark.Commands.cEHelp().Start(_uiApp);
                about = new BrinoNo.Revit.SortMark.Commands.cAbout().Start(_uiApp);
            });

            Assert.Equal(Result.Succeeded, help);
            Assert.Contains("Open link: http://www.vendor.example/products/evbevik/sort-mark/e-help", shown);
            Assert.Equal(Result.Cancelled, about);
            Assert.Contains("Dialog [About] Sort Mark 2022.0.0", shown);
        }
    }
}
