/*
 * Tests the tool that makes views, sheets, dimensions and tags around elements that carry a view
 * configuration. Each test runs against a fresh unsaved document with one level and plan. Commands
 * go through Run, which selects the elements, starts the core behind its protection and answers
 * every dialog, recording report texts into a list. The constructor points XDG_CONFIG_HOME at a
 * temp folder and snapshots the AppDomain session keys and the shared settings folder name.
 * Dispose puts all three back and deletes the folder, so one test's settings never reach the next.
 * Helpers store single elements or stacks on elements and compare view names, crop boxes,
 * viewports and stored ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using BrinoNo.Revit.SmartViews.Mark;
using BrinoNo.Revit.SmartViews.SheetConfiguration;
using BrinoNo.Revit.SmartViews.Starts;
using Prism.Events;
using Xunit;
using static BrinoNo.Tests.TestUser;
using Selection = Autodesk.Revit.UI.Selection.Selection;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Tests
{
    /// <summary>
    /// A project with a level, a plan of it, the view types of sections, plans and 3D views, and
    /// beams (1 ft wide, 2 ft high) along X; the tool's settings start empty in a folder of their own.
    /// </summary>
    public class SmartViewsTests : IDisposable
    {
        /// <summary>
        /// A settings folder of its own per test. Dispose deletes it, and the licence test expects
        /// it never to be created.
        /// </summary>
        private readonly string _settings = Path.Combine(Path.GetTempPath(), "BrinoNoTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The original value is kept so Dispose can restore it, including when it was unset.
        /// </summary>
        private readonly string _xdgConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        /// <summary>
        /// The settings the tool's start changes for the whole session, restored after each test.
        /// </summary>
        private static readonly string[] SessionKeys =
        {
            "ApplicationData_ProductDOC2", "ApplicationData_SubProductDOC2", "ApplicationData_SubProductDOC2_HACK", "ApplicationData_ConfigsRootPath",
            "ApplicationData_ConfigsSmartViewsDimensioningRulePath", "PelreLiaRevitBidExtentionsDOC2.SpecialFolderForUserSpecificFiles",
            "PelreLiaRevitBidExtentionsDOC2.SpecialFolderForUserSpecificFiles.Window", "PelreLiaRevitBidExtentionsDOC2.ComponentDisplayName",
            "PelreLiaRevitBidExtentionsDOC2.LibraryPathFull"
        };

        /// <summary>
        /// Field initializers run before the constructor body, so this snapshot holds the values
        /// from before the test changed anything.
        /// </summary>
        private readonly Dictionary<string, object> _session = SessionKeys.ToDictionary(x => x, x => AppDomain.CurrentDomain.GetData(x));

        /// <summary>
        /// The static folder name is shared by every test and is put back in Dispose.
        /// </summary>
        private readonly string _settingFolderName = BrinoNo.Revit.FramingExtensions4D.GLOBAL_STATE.CommonSettingFolderName;
        private readonly Document _doc = new Document("Smart views", "");
        private readonly UIApplication _uiApp;
        private Level _level;
        private View _plan;
        private FamilySymbol _beamType;

        public SmartViewsTests()
        {
            // The tool resolves its settings under this variable, so everything it writes lands in
            // _settings.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _settings);
            BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_SubProductDOC2_HACK", null);
            var application = new Autodesk.Revit.ApplicationServices.Application();
            application.Activate(_doc);
            _uiApp = new UIApplication(application);
            // Picks is static, so picks left by an earlier test are cleared before this one runs.
            Selection.Picks.Clear();
            Change(() =>
            {
                _level = Level.Create(_doc, 0);
                _plan = _doc.AddElement(new ViewPlan { LevelId = _level.Id });
                _plan.SetNameInternal("Level 1");
                foreach (var family in new[] { ViewFamily.Section, ViewFamily.FloorPlan, ViewFamily.ThreeDimensional })
                    _doc.AddElement(new ViewFamilyType { ViewFamily = family }).SetNameInternal(family.ToString());
                _beamType = TestUser.BeamType(_doc);
                // The 0 is only there because Change needs a value to return.
                return 0;
            });
            _doc.ActiveView = _plan;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _xdgConfigHome);
            foreach (var pair in _session) AppDomain.CurrentDomain.SetData(pair.Key, pair.Value);
            BrinoNo.Revit.FramingExtensions4D.GLOBAL_STATE.CommonSettingFolderName = _settingFolderName;
            if (Directory.Exists(_settings)) Directory.Delete(_settings, true);
        }

        private T Change<T>(Func<T> change) => TestUser.InTransaction(_doc, change);

        private FamilyInstance AddBeam(double x, double y, double length, string mark) => Change(() =>
        {
            var beam = TestUser.Beam(_doc, _level, _beamType, x, y, length);
            // The mark gives the view names, for example "B1 - Front".
            beam.AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, mark);
            return beam;
        });

        private Result Run(ICommandStart command, List<string> said, params Element[] selected)
        {
            // The command acts on the selection, so the given elements are selected first; an
            // empty array clears the selection.
            _uiApp.ActiveUIDocument.Selection.SetElementIds(selected.Select(x => x.Id).ToList());
            var core = new BrinoNo.Revit.SmartViews.Core.Core(_uiApp, command);
            // Both dialog answers are Report on the same list, so up to two forms shown during the
            // run are recorded in order.
            CaptureConsole(() => AnswerDialogs(core.StartWithProtection, Report(said), Report(said)));
            return core.Result;
        }

        /// <summary>
        /// Notes a report's caption and text (a message box's text) and presses OK.
        /// </summary>
        private static Action<System.Windows.Forms.Form> Report(List<string> said) => form =>
        {
            // Labels are looked for one level down, among the children of the form's own controls.
            var text = string.Concat(form.Controls.Cast<System.Windows.Forms.Control>().SelectMany(x => x.Controls.Cast<System.Windows.Forms.Control>())
                .OfType<System.Windows.Forms.Label>().Select(x => x.Text));
            // Only forms with label text are recorded, as "caption: text".
            if (text.Length > 0) said.Add(form.Text + ": " + text);
            // Note is still applied to the form. When the text was already recorded, it is given a
            // throwaway list so each form adds only one entry to said.
            Note(text.Length > 0 ? new List<string>() : said)(form);
        };

        /// <summary>
        /// The start plan and view templates are left out, so only the views made by the commands
        /// (and any sheets) remain.
        /// </summary>
        private List<View> Views() => new FilteredElementCollector(_doc).OfClass(typeof(View)).Cast<View>().Where(x => x.Id != _plan.Id && !x.IsTemplate).ToList();


        /// <summary>
        /// Work the job does where its window would, behind the licence check.
        /// </summary>
        private sealed class Job : ICommandStart
        {
            private readonly Func<UIApplication, Result> _start;

            public Job(Func<UIApplication, Result> start) { _start = start; }

            public Result Start(UIApplication uiApp) => _start(uiApp);
        }

        /// <summary>
        /// An empty id list under a configuration name marks the element as holding that
        /// configuration. The false argument is the single-element form; StoreStack passes true.
        /// </summary>
        private void Store(Element element, string configuration = "Default") => Change(() =>
        {
            new SmartViewElementDataPerisistance(false).AddViewIdsSchemaToElement(element, new List<ElementId>(), configuration);
            return 0;
        });

        /// <summary>
        /// Single throws when no view, or more than one, has the name.
        /// </summary>
        private static View Named(IEnumerable<View> views, string name) => views.Single(x => x.Name == name);

        /// <summary>
        /// The X of the crop box's sides in the model.
        /// </summary>
        private static double[] CropX(View view) => new[] { view.CropBox.Transform.OfPoint(view.CropBox.Min).X, view.CropBox.Transform.OfPoint(view.CropBox.Max).X }
            .Select(x => Math.Round(x, 6)).OrderBy(x => x).ToArray();

        private static List<ElementId> Sorted(IEnumerable<ElementId> ids) => ids.OrderBy(x => x.IntegerValue).ToList();

        [Fact]
        public void UpdatingAnElementThatHoldsAConfigurationMakesItsViewsCroppedAroundItNamedByItsMarkAndStoresTheirIds()
        {
            // The second beam lies 5 ft away along Y. It is used to check that each view hides the
            // elements it was not made for.
            var beam = AddBeam(0, 0, 10, "B1");
            var other = AddBeam(0, 5, 10, "B2");
            Store(beam);
            var said = new List<string>();

            Result result = Run(new SmartViewsUpdate(), said, beam);

            Assert.Equal(Result.Succeeded, result);
            var views = Views();
            Assert.Equal(new[] { "B1 - 3D", "B1 - Front", "B1 - Section", "B1 - Top" }, views.Select(x => x.Name).OrderBy(x => x));
            Assert.Equal(Sorted(views.Select(x => x.Id)), Sorted(new SmartViewElementDataPerisistance(false).RetrieveDataFromElement(beam)));
            var front = Named(views, "B1 - Front");
            // The beam is 10 ft long and 2 ft high, and the crop is expected 12 by 4, which is 1
            // ft clear on every side; along X it runs from -1 to 11.
            Assert.Equal(12, front.CropBox.Max.X - front.CropBox.Min.X, 6);
            Assert.Equal(4, front.CropBox.Max.Y - front.CropBox.Min.Y, 6);
            Assert.Equal(new[] { -1.0, 11.0 }, CropX(front));
            Assert.All(views, x => Assert.True(x.IsElementHidden(other.Id)));
            // The report lists the element ids and then the name of each stored view, in id order,
            // each on its own line.
            Assert.Equal(new[] { "Smart Views: Views were made for the elements " + beam.Id + "." + Environment.NewLine + string.Concat(Sorted(new SmartViewElementDataPerisistance(false).RetrieveDataFromElement(beam)).Select(x => _doc.GetElement(x).Name + Environment.NewLine)) }, said);
        }

        [Fact]
        public void UpdatingAgainRemakesADeletedViewRenamesAndRecropsTheOthersAroundTheMovedElement()
        {
            var beam = AddBeam(0, 0, 10, "B1");
            Store(beam);
            Run(new SmartViewsUpdate(), new List<string>(), beam);
            var front = Named(Views(), "B1 - Front");
            Change(() =>
            {
                // A view is deleted, another renamed and the beam moved, all in one transaction,
                // before updating again.
                _doc.Delete(Named(Views(), "B1 - Section").Id);
                front.Name = "Renamed";
                ((LocationCurve)beam.Location).Curve = Line.CreateBound(new XYZ(5, 0, 0), new XYZ(15, 0, 0));
                return 0;
            });

            Result result = Run(new SmartViewsUpdate(), new List<string>(), beam);

            Assert.Equal(Result.Succeeded, result);
            var views = Views();
            Assert.Equal(new[] { "B1 - 3D", "B1 - Front", "B1 - Section", "B1 - Top" }, views.Select(x => x.Name).OrderBy(x => x));
            Assert.Equal("B1 - Front", front.Name);
            // The beam now runs 5 to 15, so the 1 ft margin gives a crop from 4 to 16.
            Assert.Equal(new[] { 4.0, 16.0 }, CropX(front));
            Assert.Equal(Sorted(views.Select(x => x.Id)), Sorted(new SmartViewElementDataPerisistance(false).RetrieveDataFromElement(beam)));
        }

        /// <summary>
        /// Stores the elements as stack "S1" of the default configuration, the first element its direction host.
        /// </summary>
        private void StoreStack(params Element[] elements) => Change(() =>
        {
            foreach (var element in elements)
                new SmartViewElementDataPerisistance(true).AddViewIdsSchemaToElement(element, elements.Select(x => x.Id).ToList(), "Default", "S1", elements[0].Id);
            return 0;
        });

        [Fact]
        public void StackElementsGetOneSetOfViewsNamedAfterTheStackAroundAllOfThemStoredOnEach()
        {
            var first = AddBeam(0, 0, 10, "B1");
            var second = AddBeam(0, 3, 10, "B2");
            StoreStack(first, second);

            Result result = Run(new SmartViewsUpdate(true), new List<string>(), first);

            Assert.Equal(Result.Succeeded, result);
            var views = Views();
            Assert.Equal(new[] { "S1 - 3D", "S1 - Front", "S1 - Section", "S1 - Top" }, views.Select(x => x.Name).OrderBy(x => x));
            // The stored record is the view ids, then the stack members, then the host id, so
            // first appears twice.
            var stored = views.Select(x => x.Id).Concat(new[] { first.Id, second.Id, first.Id }).ToList();
            Assert.Equal(stored, new SmartViewElementDataPerisistance(true).RetrieveDataFromElement(first));
            Assert.Equal(stored, new SmartViewElementDataPerisistance(true).RetrieveDataFromElement(second));
            var top = Named(views, "S1 - Top");
            // The beams at y = 0 and y = 3, each 1 ft wide, span -0.5 to 3.5, which is 4 ft; the 1
            // ft margins make 6.
            Assert.Equal(6, top.CropBox.Max.Y - top.CropBox.Min.Y, 6);
            // Unlike a single element's views, stack views must keep every member visible.
            Assert.All(views, x => Assert.False(x.IsElementHidden(second.Id)));
        }

        [Fact]
        public void StackViewsKeepTheDimensionsOfEveryElementOfTheStackAndUpdatingReplacesThem()
        {
            var first = AddBeam(0, 0, 10, "B1");
            var second = AddBeam(0, 3, 10, "B2");
            StoreStack(first, second);
            // The Job turns on DimensionIsolatedElement for the default configuration and persists
            // it before any views exist.
            Run(new Job(uiApp =>
            {
                var views = SmartViewsSetupRepository.GetDefaultSmartViewsWorkShopmanager(_doc);
                views.SmartViewsConfig.DimensionIsolatedElement = true;
                views.Persist();
                return Result.Succeeded;
            }), new List<string>());
            Run(new SmartViewsUpdate(true), new List<string>(), first);

            // The second update must replace the dimensions rather than add to them, so each view
            // still holds two for each beam, first's before second's.
            Run(new SmartViewsUpdate(true), new List<string>(), first);

            var dimensions = new FilteredElementCollector(_doc).OfClass(typeof(Dimension)).Cast<Dimension>().ToList();
            foreach (var view in new[] { "S1 - Front", "S1 - Top", "S1 - Section" })
                Assert.Equal(new[] { first.Id, first.Id, second.Id, second.Id },
                    dimensions.Where(x => x.OwnerViewId == Named(Views(), view).Id).Select(x => x.References.get_Item(0).ElementId));
        }

        [Fact]
        public void DeletingTheViewsOfAnElementKeepsTheActiveViewLinkedAndDeletesTheOthers()
        {
            var beam = AddBeam(0, 0, 10, "B1");
            Store(beam);
            Run(new SmartViewsUpdate(), new List<string>(), beam);
            var front = Named(Views(), "B1 - Front");
            // The front view is made active before deleting; it is the one view expected to
            // survive.
            _doc.ActiveView = front;
            var said = new List<string>();

            Result result = Run(new SmartViewsDelete(), said, beam);

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { front }, Views());
            // After the delete, the element's record holds only the kept view's id.
            Assert.Equal(new[] { front.Id }, new SmartViewElementDataPerisistance(false).RetrieveDataFromElement(beam));
            // The report names the deleted views in the order Top, Section, 3D; Front is absent
            // because it stays.
            Assert.Equal(new[] { "Smart Views: The views of the elements " + beam.Id + " were deleted." + Environment.NewLine + "B1 - Top" + Environment.NewLine + "B1 - Section" + Environment.NewLine + "B1 - 3D" + Environment.NewLine }, said);
        }

        /// <summary>
        /// A title block type of the size (feet) and the viewport type.
        /// </summary>
        private void AddSheetTypes(double width, double height) => Change(() =>
        {
            var family = _doc.AddElement(new Family());
            family.SetNameInternal("Title Block");
            family.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
            var titleBlock = _doc.AddElement(new FamilySymbol { FamilyId = family.Id });
            titleBlock.SetNameInternal("Sheet");
            titleBlock.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
            // The title block's size comes from these Width and Depth length parameters, in feet.
            titleBlock.AddParameter(new ExternalDefinition("Width", Guid.NewGuid(), SpecTypeId.Length, null), StorageType.Double, width);
            titleBlock.AddParameter(new ExternalDefinition("Depth", Guid.NewGuid(), SpecTypeId.Length, null), StorageType.Double, height);
            // The viewport type "Title w Line" is added alongside the title block type.
            _doc.AddElement(new ElementType { FamilyName = "Viewport" }).SetNameInternal("Title w Line");
            return 0;
        });

        private List<ViewSheet> Sheets() => new FilteredElementCollector(_doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().OrderBy(x => x.Id.IntegerValue).ToList();

        private List<Viewport> Viewports(ViewSheet sheet) => new FilteredElementCollector(_doc).OfClass(typeof(Viewport)).Cast<Viewport>().Where(x => x.SheetId == sheet.Id).ToList();

        /// <summary>
        /// The box is the title block owned by the sheet, measured in the sheet's own coordinates.
        /// </summary>
        private BoundingBoxXYZ TitleBlockBox(ViewSheet sheet) =>
            new FilteredElementCollector(_doc).OfCategory(BuiltInCategory.OST_TitleBlocks).OwnedByView(sheet.Id).FirstElement().get_BoundingBox(sheet);

        /// <summary>
        /// Each side may lie up to 1e-9 outside the box, so an edge that coincides exactly still
        /// counts as inside.
        /// </summary>
        private static bool Inside(Outline outline, BoundingBoxXYZ box) =>
            outline.MinimumPoint.X >= box.Min.X - 1e-9 && outline.MaximumPoint.X <= box.Max.X + 1e-9
            && outline.MinimumPoint.Y >= box.Min.Y - 1e-9 && outline.MaximumPoint.Y <= box.Max.Y + 1e-9;

        /// <summary>
        /// Each side is shrunk by 1e-9, so boxes that share an edge or differ only by rounding do
        /// not count as overlapping.
        /// </summary>
        private static bool Overlap(Outline a, Outline b) =>
            a.MinimumPoint.X < b.MaximumPoint.X - 1e-9 && b.MinimumPoint.X < a.MaximumPoint.X - 1e-9
            && a.MinimumPoint.Y < b.MaximumPoint.Y - 1e-9 && b.MinimumPoint.Y < a.MaximumPoint.Y - 1e-9;

        [Fact]
        public void PlacingSheetsPutsTheSmartViewsSideBySideInsideTheTitleBlockOfANewSheet()
        {
            var beam = AddBeam(0, 0, 10, "B1");
            Store(beam);
            Run(new SmartViewsUpdate(), new List<string>(), beam);
            AddSheetTypes(2, 1.5);

            Result result = Run(new PlaceSheet(), new List<string>());

            Assert.Equal(Result.Succeeded, result);
            var sheet = Sheets().Single();
            // The first sheet made is expected to be numbered "A0" and named "Unnamed".
            Assert.Equal("A0", sheet.SheetNumber);
            Assert.Equal("Unnamed", sheet.Name);
            var viewports = Viewports(sheet);
            // Every view but the sheets themselves must be on the sheet, exactly once.
            Assert.Equal(Sorted(Views().Where(x => !(x is ViewSheet)).Select(x => x.Id)), Sorted(viewports.Select(x => x.ViewId)));
            Assert.All(viewports, x => Assert.True(Inside(x.GetBoxOutline(), TitleBlockBox(sheet))));
            // A single distinct top edge, rounded to six places, shows that the viewports form one
            // row.
            Assert.Single(viewports.Select(x => Math.Round(x.GetBoxOutline().MaximumPoint.Y, 6)).Distinct());
            Assert.False(viewports.Any(a => viewports.Any(b => a != b && Overlap(a.GetBoxOutline(), b.GetBoxOutline()))));
        }

        [Fact]
        public void AViewLargerThanTheSheetGoesAloneOnTheNextSheetAndNoEmptySheetIsLeft()
        {
            var beam = AddBeam(0, 0, 10, "B1");
            Store(beam);
            Run(new SmartViewsUpdate(), new List<string>(), beam);
            var top = Named(Views(), "B1 - Top");
            // Top's scale is set to 10 before the sheet types are added. The small 0.5 by 0.2
            // sheets are then expected to carry this view alone on a second sheet, numbered
            // "A0-1", with no empty sheet left.
            Change(() => { top.Scale = 10; return 0; });
            AddSheetTypes(0.5, 0.2);

            Run(new PlaceSheet(), new List<string>());

            var sheets = Sheets();
            Assert.Equal(new[] { "A0", "A0-1" }, sheets.Select(x => x.SheetNumber));
            Assert.Equal(new[] { "B1 - 3D", "B1 - Front", "B1 - Section" }, Viewports(sheets[0]).Select(x => _doc.GetElement(x.ViewId).Name).OrderBy(x => x));
            Assert.All(Viewports(sheets[0]), x => Assert.True(Inside(x.GetBoxOutline(), TitleBlockBox(sheets[0]))));
            Assert.Equal(new[] { top.Id }, Viewports(sheets[1]).Select(x => x.ViewId));
        }

        [Fact]
        public void AScheduleThatStartsANewRowIsPlacedThereInsideTheTitleBlock()
        {
            var sections = new[] { "A 1", "A 2" }.Select(name => Change(() =>
            {
                // Each section is given a 40 ft cube crop, so its viewport has a set size on the
                // sheet.
                var view = _doc.AddElement(new ViewSection { CropBox = new BoundingBoxXYZ { Min = new XYZ(-20, -20, -20), Max = new XYZ(20, 20, 20) } });
                view.SetNameInternal(name);
                // Persisting view info marks the view as one of the tool's views; the schedule
                // below is marked the same way, and both are placed on the sheet.
                new SmartViewInfo<SmartViewConfigItem>(new SmartViewConfigItem()).PersistOn(view);
                return view;
            })).ToList();
            var schedule = Change(() =>
            {
                var view = _doc.AddElement(new ViewSchedule());
                view.SetNameInternal("B schedule");
                new SmartViewInfo<SmartViewConfigItem>(new SmartViewConfigItem()).PersistOn(view);
                return view;
            });
            AddSheetTypes(1, 1.5);

            Run(new PlaceSheet(), new List<string>());

            var sheet = Sheets().Single();
            Assert.Equal(Sorted(sections.Select(x => x.Id)), Sorted(Viewports(sheet).Select(x => x.ViewId)));
            var placed = new FilteredElementCollector(_doc).OfClass(typeof(ScheduleSheetInstance)).Cast<ScheduleSheetInstance>().Single(x => x.ScheduleId == schedule.Id);
            BoundingBoxXYZ box = placed.get_BoundingBox(sheet);
            Assert.True(Inside(new Outline(box.Min, box.Max), TitleBlockBox(sheet)));
            // The schedule must lie inside the title block and clear of both section viewports.
            Assert.False(Viewports(sheet).Any(x => Overlap(x.GetBoxOutline(), new Outline(box.Min, box.Max))));
        }

        [Fact]
        public void PlacingSheetsWithoutATitleBlockTellsTheUserAndMakesNoSheet()
        {
            var beam = AddBeam(0, 0, 10, "B1");
            Store(beam);
            Run(new SmartViewsUpdate(), new List<string>(), beam);
            var said = new List<string>();

            // No sheet types were added, so the command reports this and makes no sheet, yet it
            // still returns Succeeded.
            Result result = Run(new PlaceSheet(), said);

            Assert.Equal(Result.Succeeded, result);
            Assert.Empty(Sheets());
            Assert.Equal(new[] { "Sheets cannot be made: the configuration names no title block of the document." }, said);
        }

        [Fact]
        public void TheConfigurationWindowsCommandsAddDuplicateAndMoveViewsAndMarkViewsThatCannotBeToldApart()
        {
            SmartViewsWorkShopmanager configuration = null;
            Run(new Job(uiApp =>
            {
                configuration = SmartViewsSetupRepository.GetDefaultSmartViewsWorkShopmanager(_doc);
                var commands = new SmartViewsSetupConfigurationVm(configuration, uiApp, new EventAggregator()).ConfigManager;
                var items = configuration.SmartViewsConfig.AssemblyViewConfigItems;
                // Duplicate and MoveDown act on the selected item, here the first one. The
                // selection is cleared before the two News.
                items[0].IsSelected = true;
                commands.Duplicate.Execute(null);
                commands.MoveDown.Execute(null);
                items.Single(x => x.IsSelected).IsSelected = false;
                commands.New.Execute(null);
                commands.New.Execute(null);
                configuration.Persist();
                return Result.Succeeded;
            }), new List<string>());

            var items2 = configuration.SmartViewsConfig.AssemblyViewConfigItems;
            // The copy is expected first as "Front1", ahead of the original, and the two added
            // items both default to "NEW".
            Assert.Equal(new[] { "Front1", "Front", "Top", "Section", "3D", "NEW", "NEW" }, items2.Select(x => x.ViewName));
            // The two "NEW" items share a name, so neither can be told apart from the other and
            // both are marked false.
            Assert.Equal(new[] { true, true, true, true, true, false, false }, items2.Select(x => x.IsUniquelyComparable));
            // The edited list must be what the repository saved under "Default".
            Assert.Equal(items2.Select(x => x.ViewName), SmartViewsSetupRepository.GetRepository(_doc).GetConfiguration("Default").SmartViewsConfig.AssemblyViewConfigItems.Select(x => x.ViewName));
        }

        [Fact]
        public void TheDimensioningConfigurationTheSettingsWindowAcceptsDimensionsItsViewsAndUpdatingReplacesTheDimensions()
        {
            var beam = AddBeam(0, 0, 10, "B1");
            Store(beam);
            bool okWithoutName = true;
            Run(new Job(uiApp =>
            {
                var path = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath(false);
                var configurations = new MainTreeViewModelProvider(new ItemsProvider(uiApp, path, path, true), null, null, true, true);
                var window = new ConfigurationSettingsMainViewModel(new ConfigurationSettingsViewModel(), configurations.EventAggregator);
                // Publishing the wrapped current configuration loads it into the settings window
                // before its name is edited.
                configurations.EventAggregator.GetEvent<MeasureConfigurationChangeEvent>().Publish(new MeasureConfigurationWrapper(configurations.CurrentConfiguration));
                window.ConfigurationSettingsViewModel.ConfigurationSettings.Name = "";
                // An empty name must disable OK; this is checked before the name "Beams" is given.
                okWithoutName = window.OkCommand.CanExecute(null);
                window.ConfigurationSettingsViewModel.ConfigurationSettings.Name = "Beams";
                window.ConfigurationSettingsViewModel.ConfigurationSettings.MeasureVertical = false;
                window.OkCommand.Execute(null);
                configurations.Save();
                var views = SmartViewsSetupRepository.GetDefaultSmartViewsWorkShopmanager(_doc);
                // Only the Front view is given the new dimensioning configuration, by its id and
                // name.
                views.SmartViewsConfig.AssemblyViewConfigItems.Single(x => x.ViewName == "Front").DimensioningTemplate.DimensioningGUID =
                    new GuidAndName(configurations.CurrentConfiguration.ID.ToString(), configurations.CurrentConfiguration.Name);
                views.Persist();
                return Result.Succeeded;
            }), new List<string>());
            Run(new SmartViewsUpdate(), new List<string>(), beam);

            // Updating twice checks that the dimension is replaced and not doubled.
            Run(new SmartViewsUpdate(), new List<string>(), beam);

            Assert.False(okWithoutName);
            var dimensions = new FilteredElementCollector(_doc).OfClass(typeof(Dimension)).Cast<Dimension>().ToList();
            Assert.Equal(new[] { Named(Views(), "B1 - Front").Id }, dimensions.Select(x => x.OwnerViewId));
            // A single dimension in the Front view, measuring the beam's 10 ft length.
            Assert.Equal(10, dimensions.Single().Value.Value, 6);
        }

        [Fact]
        public void AViewIsTaggedByTheTaggingConfigurationItsViewSettingsName()
        {
            var wall = Change(() =>
            {
                var type = _doc.AddElement(new WallType());
                type.AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", StorageType.Double, 1.0);
                var added = _doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), LevelId = _level.Id });
                added.SetTypeIdInternal(type.Id);
                // The mark gives the view names, so the section is expected as "W1 - Section".
                added.AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "W1");
                return added;
            });
            Store(wall);
            var tagType = Change(() =>
            {
                var family = _doc.AddElement(new Family());
                family.SetNameInternal("Wall Tag");
                family.SetCategoryInternal(BuiltInCategory.OST_WallTags);
                var type = _doc.AddElement(new FamilySymbol { FamilyId = family.Id });
                type.SetNameInternal("Standard");
                type.SetCategoryInternal(BuiltInCategory.OST_WallTags);
                return type;
            });
            Run(new Job(uiApp =>
            {
                // The tagging config path is set for the document before the configuration is
                // saved to the repository.
                TaggingRepository.SetTaggingConfigPath(_doc);
                var rule = new TaggingRule(new[] { ElementViewType.Plan, ElementViewType.Section, ElementViewType.Elevation }, (int)BuiltInCategory.OST_Walls);
                foreach (TaggingDetails details in rule.TaggingDetails)
                    details.TaggingTemplate.TaggingGUID = new GuidAndName(tagType.Id.IntegerValue.ToString(), "Wall Tag : Standard");
                var tagging = new TaggingConfiguration { Name = "Walls", TaggingRules = new List<TaggingRule> { rule } };
                TaggingRepository.GetRepository().Save(tagging.ID.ToString(), tagging);
                var views = SmartViewsSetupRepository.GetDefaultSmartViewsWorkShopmanager(_doc);
                // Only the Section view names the tagging configuration, so it alone must receive
                // a tag.
                views.SmartViewsConfig.AssemblyViewConfigItems.Single(x => x.ViewName == "Section").TaggingTemplate.TaggingGUID = new GuidAndName(tagging.ID.ToString(), tagging.Name);
                views.Persist();
                return Result.Succeeded;
            }), new List<string>());

            Run(new SmartViewsUpdate(), new List<string>(), wall);

            var tags = new FilteredElementCollector(_doc).OfClass(typeof(IndependentTag)).Cast<IndependentTag>().ToList();
            Assert.Equal(new[] { Named(Views(), "W1 - Section").Id }, tags.Select(x => x.OwnerViewId));
            Assert.Equal(wall.Id, tags.Single().TaggedLocalElementId);
        }

        [Fact]
        public void ACommandStartedFromTheHostIsRefusedByTheLicenceServerAndReportsFailure()
        {
            var beam = AddBeam(0, 0, 10, "B1");
            Store(beam);
            var said = new List<string>();
            Result result = Result.Succeeded;

            CaptureConsole(() => AnswerDialogs(() =>
            {
                string message = "";
                // The command is run through its host entry point with an empty element set and
                // not through Run, so the licence check decides the result.
                result = new BrinoNo.Revit.SmartViews.Commands.cConfigurePaths().Execute(new ExternalCommandData(_uiApp), ref message, new ElementSet());
            }, Note(said)));

            Assert.Equal(Result.Failed, result);
            // A refused start writes no settings, so the test's settings folder is never created.
            Assert.False(Directory.Exists(_settings));
            Assert.Contains("licence", said.Single());
        }
    }
}
