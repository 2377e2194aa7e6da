/*
 * Runs the Smart Dimensions commands end to end against an in-memory Revit model. Each test builds
 * a fresh Model, queues the picks a job will ask for, runs the job through Core by its action
 * name, and then reads back the dimensions, the selection or the saved XML settings. Tests that
 * open forms pass answer callbacks to AnswerDialogs, one per form in turn, and compare the names
 * it returns with the expected forms. The settings files persist between runs, so the Model
 * constructor deletes them first. Several tests also rewrite the preset file before a job, so the
 * job reads a known default table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartDimensions.Core;
using BrinoNo.Revit.SmartDimensions.Forms;
using BrinoNo.Utilities.AppDomainUtils;
using Xunit;
using static BrinoNo.Tests.TestUser;
using Selection = Autodesk.Revit.UI.Selection.Selection;

namespace BrinoNo.Tests
{
    public class SmartDimensionsTests
    {
        /// <summary>
        /// Two parallel walls along X (1 ft thick, at y = 0 and y = 10), a 3 ft door in the first
        /// at x = 10, a grid across them at x = 5, levels at 0 and 10, a plan of the first level.
        /// </summary>
        private sealed class Model
        {
            public Document Doc = new Document();
            public UIApplication UiApp;
            public Wall Wall1, Wall2;
            public FamilyInstance Door;
            public Grid Grid;
            public Level Level1, Level2;
            public View Plan;

            public Model()
            {
                // Both product values are set ahead of every ApplicationData call in this class,
                // including the deletions just below.
                ConfigAppDomain.SetValue("ApplicationData_ProductDOC2", "BrinoNo");
                ConfigAppDomain.SetValue("ApplicationData_SubProductDOC2", "SmartDimensions");
                // Removing the three saved settings files makes each test start from defaults
                // rather than from what an earlier test serialized, such as the preset names
                // rewritten by the tests that call SerializeXml.
                ApplicationData.DeleteFile(PreselectedWallDimensioningXML.xmlFileName);
                ApplicationData.DeleteFile("DimensionProfiles.xml");
                ApplicationData.DeleteFile("WallDimensionProfiles.xml");
                // Doc is activated on the application before UiApp wraps it; Select and the
                // selection assertions later reach the selection through UiApp.ActiveUIDocument.
                var app = new Application();
                app.Activate(Doc);
                UiApp = new UIApplication(app);
                // All model elements go into one transaction, and the order of steps matters: the
                // walls, door and grid need the levels and wall type created earlier in it.
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    Level1 = Level.Create(Doc, 0);
                    Level2 = Level.Create(Doc, 10);
                    Plan = Doc.AddElement(new ViewPlan { LevelId = Level1.Id });
                    var wallType = Doc.AddElement(new WallType());
                    // A width of 1.0 puts each wall's faces half a foot either side of its
                    // centreline, so Wall1 spans y = -0.5 to 0.5 and Wall2 spans y = 9.5 to 10.5;
                    // the expected segment values in the tests come from these faces.
                    wallType.AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", StorageType.Double, 1.0);
                    wallType.AddParameter(BuiltInParameter.FUNCTION_PARAM, "Function", StorageType.Integer, 1);
                    Wall1 = AddWall(wallType, new XYZ(0, 0, 0), new XYZ(20, 0, 0));
                    Wall2 = AddWall(wallType, new XYZ(0, 10, 0), new XYZ(20, 10, 0));
                    var doorType = Doc.AddElement(new FamilySymbol());
                    doorType.SetCategoryInternal(BuiltInCategory.OST_Doors);
                    // The door type is 3.0 wide, so with the door at x = 10 its sides fall at 8.5
                    // and 11.5, which gives the 8.5 / 3.0 / 8.5 chain along the 20 ft wall.
                    doorType.AddParameter(new ExternalDefinition("Width", Guid.NewGuid(), SpecTypeId.Length, null), StorageType.Double, 3.0);
                    // HostId makes the door hosted by Wall1, so jobs that dimension Wall1 can meet
                    // it as an opening.
                    Door = Doc.AddElement(new FamilyInstance { Location = new LocationPoint(new XYZ(10, 0, 0)), HostId = Wall1.Id, LevelId = Level1.Id });
                    Door.SetCategoryInternal(BuiltInCategory.OST_Doors);
                    Door.SetTypeIdInternal(doorType.Id);
                    // The grid runs from y = -5 to 15 and so crosses both walls at x = 5; along
                    // the 20 ft wall it splits a chain into 5 and 15.
                    Grid = Grid.Create(Doc, Line.CreateBound(new XYZ(5, -5, 0), new XYZ(5, 15, 0)));
                    t.Commit();
                }
                // This is set after the commit so a job starts with the Level1 plan active;
                // AddDimension also creates its dimensions in this same plan.
                Doc.ActiveView = Plan;
            }

            /// <summary>
            /// Creates a straight wall of the given type on Level1 between the two points; it runs
            /// inside the caller's open transaction and opens none of its own.
            /// </summary>
            private Wall AddWall(WallType type, XYZ start, XYZ end)
            {
                var wall = Doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(start, end)), LevelId = Level1.Id });
                wall.SetTypeIdInternal(type.Id);
                return wall;
            }

            /// <summary>
            /// Single throws unless GetSideFaces returns exactly one face for that side, so a test
            /// fails early if a side is not a single face.
            /// </summary>
            public Reference Face(Wall wall, ShellLayerType side) => HostObjectUtils.GetSideFaces(wall, side).Single();

            /// <summary>
            /// Creates a dimension in Plan along the line, through the references in the order
            /// given, inside its own transaction, so it must not be called while another
            /// transaction on Doc is open.
            /// </summary>
            public Dimension AddDimension(Line line, params Reference[] references)
            {
                var array = new ReferenceArray();
                foreach (Reference r in references) array.Append(r);
                using (var t = new Transaction(Doc, "dimension"))
                {
                    t.Start();
                    Dimension d = Doc.Create.NewDimension(Plan, line, array);
                    t.Commit();
                    return d;
                }
            }

            /// <summary>
            /// Builds a new list of every Dimension in Doc on each access, so reading it after a
            /// job shows what that job created or removed.
            /// </summary>
            public List<Dimension> Dimensions => new FilteredElementCollector(Doc).OfClass(typeof(Dimension)).Cast<Dimension>().ToList();

            /// <summary>
            /// Runs a job where the licence check would start it.
            /// </summary>
            public Result Run(string action, params object[] picks)
            {
                // Clearing first stops picks left unused by an earlier run from being taken by
                // this one; the rest are queued in the order given, each a point or an id array
                // from Click.
                Selection.Picks.Clear();
                foreach (object pick in picks) Selection.Picks.Enqueue(pick);
                // Core gets the model's UIApplication, so the job works on Doc; its Result is read
                // once StartWithProtection returns.
                var core = new Core { uiApp = UiApp, action = action };
                core.StartWithProtection();
                return core.Result;
            }

            /// <summary>
            /// Replaces the UI selection with the ids of the given elements; jobs that work on
            /// preselected elements read them from there.
            /// </summary>
            public void Select(params Element[] elements) =>
                UiApp.ActiveUIDocument.Selection.SetElementIds(elements.Select(e => e.Id).ToList());
        }

        /// <summary>
        /// Returns all the ids as one array, so several elements make a single pick rather than one
        /// pick each.
        /// </summary>
        private static object Click(params Element[] elements) => elements.Select(e => e.Id).ToArray();

        /// <summary>
        /// A dimension with no segments carries its single value itself; otherwise the values of
        /// all its segments are taken in order, for example 1, 9, 1 for a chain across both walls.
        /// </summary>
        private static double[] Segments(Dimension d) =>
            d.NumberOfSegments == 0 ? new[] { d.Value.Value } : d.Segments.Cast<DimensionSegment>().Select(s => s.Value.Value).ToArray();

        [Fact]
        public void StartUpBuildsARibbonButtonForEachCommand()
        {
            // Startup only builds the ribbon, so the controlled application is created without any
            // document.
            var application = new UIControlledApplication(new ControlledApplication());

            Result result = new BrinoNo.Revit.SmartDimensions.Applications.StartUp().OnStartup(application);

            Assert.Equal(Result.Succeeded, result);
            // Collects the class names behind every item of every pulldown button on the BrinoNo
            // panels.
            var classes = application.GetRibbonPanels("BrinoNo").SelectMany(p => p.GetItems()).OfType<PulldownButton>()
                .SelectMany(b => b.GetItems()).Select(b => b.ClassName).ToList();
            // Takes every IExternalCommand type in the commands namespace, with commandUpdate left
            // out of the check.
            var commands = typeof(BrinoNo.Revit.SmartDimensions.Commands.About).Assembly.GetTypes()
                .Where(t => t.Namespace == "BrinoNo.Revit.SmartDimensions.Commands" && typeof(IExternalCommand).IsAssignableFrom(t) && t != typeof(BrinoNo.Revit.SmartDimensions.Commands.commandUpdate))
                .Select(t => t.FullName);
            // Except leaves only the commands that have no button, so an empty result means each
            // command can be reached from a pulldown; extra buttons do not fail the test.
            Assert.Empty(commands.Except(classes));
        }

        [Fact]
        public void HostPressIsRefusedByTheLicenceServer()
        {
            var model = new Model();
            Result result = Result.Succeeded;
            var said = new List<string>();
            AnswerDialogs(() =>
            {
                string message = "";
                // The command is called through Execute rather than Run, so it goes through its
                // own start path; Note(said) answers the dialog that appears and collects its
                // message.
                result = new BrinoNo.Revit.SmartDimensions.Commands.DimensionLevels().Execute(new ExternalCommandData(model.UiApp), ref message, new ElementSet());
            }, Note(said));

            // A failed result, no dimensions and exactly one message mentioning the licence
            // together show that the job stopped before changing the model.
            Assert.Equal(Result.Failed, result);
            Assert.Empty(model.Dimensions);
            Assert.Contains("licence", Assert.Single(said));
        }

        [Fact]
        public void LevelsAreDimensionedAtThePickedPoint()
        {
            var model = new Model();
            // Adds a third level at elevation 30 whose extent lies at x = 200 to 300, far from the
            // point picked below.
            using (var t = new Transaction(model.Doc, "far level"))
            {
                t.Start();
                Level far = Level.Create(model.Doc, 30);
                far.ExtentStart = new XYZ(200, 200, 0);
                far.ExtentEnd = new XYZ(300, 200, 0);
                t.Commit();
            }

            // The point (3, 0, 20) is queued first and the click on Level1 second; the single
            // expected dimension covers only Level1 and Level2, 10 ft apart, so the far level is
            // expected to be left out.
            Result result = model.Run("DimensionLevels", new XYZ(3, 0, 20), Click(model.Level1));

            Assert.Equal(Result.Succeeded, result);
            Dimension dimension = model.Dimensions.Single();
            Assert.Equal(new[] { model.Level1.Id, model.Level2.Id }, dimension.References.Cast<Reference>().Select(r => r.ElementId));
            Assert.Equal(10, dimension.Value.Value, 6);
        }

        [Fact]
        public void SelectedParallelDimensionsAreJoinedIntoOne()
        {
            var model = new Model();
            Reference wall1Outside = model.Face(model.Wall1, ShellLayerType.Exterior);
            Reference wall2Inside = model.Face(model.Wall2, ShellLayerType.Interior);
            Reference wall2Outside = model.Face(model.Wall2, ShellLayerType.Exterior);
            // The first dimension runs from Wall1's exterior to Wall2's interior, 9 ft (0.5 to
            // 9.5), at x = 2; the second runs from Wall2's interior to its exterior, 1 ft (9.5 to
            // 10.5), at x = 15.
            Dimension first = model.AddDimension(Line.CreateBound(new XYZ(2, 0, 0), new XYZ(2, 10, 0)), wall1Outside, wall2Inside);
            Dimension second = model.AddDimension(Line.CreateBound(new XYZ(15, 0, 0), new XYZ(15, 10, 0)), wall2Inside, wall2Outside);
            model.Select(first, second);

            // No picks are queued, because the job works on the two preselected dimensions.
            Result result = model.Run("JoinDimensions");

            Assert.Equal(Result.Succeeded, result);
            Dimension joined = model.Dimensions.Single();
            // Exactly one dimension remains, so both originals are gone; the joined chain keeps
            // both spans in order, 9 then 1, on the first dimension's line at x = 2.
            Assert.Equal(new[] { 9.0, 1.0 }, Segments(joined));
            Assert.Equal(2, joined.Curve.Evaluate(0, false).X, 6);
        }

        [Fact]
        public void DimensionLineIsMovedToTheConfiguredOffsetFromThePickedWall()
        {
            var model = new Model();
            // Finds the end face of Wall1 whose normal points along -X, which is the face at x =
            // 0.
            Reference wallStart = model.Doc.GetElement(model.Wall1.Id).get_Geometry(new Options { ComputeReferences = true })
                .OfType<Solid>().Single().Faces.Cast<PlanarFace>().Single(f => f.FaceNormal.IsAlmostEqualTo(XYZ.BasisX.Negate())).Reference;
            // The left reference of the 3 ft door centred at x = 10 lies at x = 8.5.
            Reference doorLeft = model.Door.GetReferences(FamilyInstanceReferenceType.Left).Single();
            // The line starts at y = -8, away from the wall, so a move to the configured offset
            // shows in its Y.
            Dimension dimension = model.AddDimension(Line.CreateBound(new XYZ(0, -8, 0), new XYZ(20, -8, 0)), wallStart, doorLeft);
            model.Select(dimension);

            // The click on Wall1 picks the wall whose face the offset is measured from.
            Result result = model.Run("ChangeDimensionOffset", Click(model.Wall1));

            Assert.Equal(Result.Succeeded, result);
            double configured = BrinoNo.Revit.SmartDimensions.ExternalCommands.ChangeDimensionOffset.GetOffsetFromConfiguration();
            Assert.True(configured > 0);
            // Wall1's face is at y = -0.5, so the line should sit at -0.5 minus the configured
            // offset, for example at -2.5 for an offset of 2; the value stays 8.5, from x = 0 to
            // 8.5.
            Assert.Equal(-0.5 - configured, dimension.Curve.Evaluate(0, false).Y, 6);
            Assert.Equal(8.5, dimension.Value.Value, 6);
        }

        [Fact]
        public void DimensionLineIsMovedNextToAnotherDimension()
        {
            var model = new Model();
            Reference wall1Outside = model.Face(model.Wall1, ShellLayerType.Exterior);
            Reference wall2Inside = model.Face(model.Wall2, ShellLayerType.Interior);
            // Both dimensions measure the same 9 ft span; the one to move is at x = 2 and the
            // target at x = 15.
            Dimension moved = model.AddDimension(Line.CreateBound(new XYZ(2, 0, 0), new XYZ(2, 10, 0)), wall1Outside, wall2Inside);
            Dimension target = model.AddDimension(Line.CreateBound(new XYZ(15, 0, 0), new XYZ(15, 10, 0)), wall1Outside, wall2Inside);
            model.Select(moved);

            Result result = model.Run("ChangeDimensionOffsetFromDimension", Click(target));

            Assert.Equal(Result.Succeeded, result);
            // The expected gap is the snap distance of the moved dimension's type times 100,
            // measured in X between its line and the target's line at x = 15.
            double snap = moved.DimensionType.get_Parameter(BuiltInParameter.DIM_STYLE_DIM_LINE_SNAP_DIST).AsDouble() * 100;
            Assert.Equal(snap, Math.Abs(moved.Curve.Evaluate(0, false).X - 15), 6);
        }

        [Fact]
        public void SameOrientationSelectionReturnsTheParallelWalls()
        {
            var model = new Model();
            // Writes the default preset file, then reads it back, points it at the named table and
            // saves it again, so the job runs with that preset.
            WallDimensioningConfigurationForm.InitializeDefaultConfiguration(model.UiApp);
            var settings = (DataSetSerializationInfo)ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            settings.DefaultTableName = "External Walls (Outside Dimensioning)";
            ApplicationData.SerializeXml(settings, PreselectedWallDimensioningXML.xmlFileName);
            model.Select(model.Wall1);

            // The job reads the preselected Wall1 and replaces the selection with the walls it
            // finds.
            Result result = model.Run("SameOrientationDimensioning");

            Assert.Equal(Result.Succeeded, result);
            // Ids are sorted by integer value so the check does not depend on the order in which
            // the job selects them; Wall2 is parallel to Wall1 and both are expected.
            Assert.Equal(new[] { model.Wall1.Id, model.Wall2.Id }, model.UiApp.ActiveUIDocument.Selection.GetElementIds().OrderBy(id => id.IntegerValue));
        }
    
        [Fact]
        public void DefaultSettingsDimensionTheWallsCrossedByThePickedLine()
        {
            var model = new Model();

            // The point (2, -5) and the click on Wall2 define a line through both walls; no
            // settings are written first, so the job uses its defaults.
            Result result = model.Run("InsertSmartDimensionsFromDefaultSettings", new XYZ(2, -5, 0), Click(model.Wall2));

            Assert.Equal(Result.Succeeded, result);
            Dimension dimension = model.Dimensions.Single();
            // Each wall gives two references, one for each of its faces.
            Assert.Equal(new[] { model.Wall1.Id, model.Wall1.Id, model.Wall2.Id, model.Wall2.Id },
                dimension.References.Cast<Reference>().Select(r => r.ElementId));
            // Face to face along x = 2: -0.5 to 0.5 is 1, 0.5 to 9.5 is 9, and 9.5 to 10.5 is 1.
            Assert.Equal(new[] { 1.0, 9.0, 1.0 }, Segments(dimension));
            Assert.Equal(2, dimension.Curve.Evaluate(0, false).X, 6);
        }

        [Fact]
        public void PreselectedWallIsDimensionedByTheChainsOfThePreset()
        {
            var model = new Model();
            WallDimensioningConfigurationForm.InitializeDefaultConfiguration(model.UiApp);
            var settings = (DataSetSerializationInfo)ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            settings.DefaultTableName = "External Walls (Outside Dimensioning)";
            ApplicationData.SerializeXml(settings, PreselectedWallDimensioningXML.xmlFileName);
            model.Select(model.Wall1);

            // The point below Wall1 at y = -5 sets the side on which the chains are drawn.
            Result result = model.Run("PreselectedWallsDimensioning", new XYZ(12, -5, 0));

            Assert.Equal(Result.Succeeded, result);
            // Sorting by descending Y of each line's start puts the chain nearest Wall1 first,
            // then the grid chain, then the overall chain.
            List<Dimension> chains = model.Dimensions.OrderByDescending(d => d.Curve.Evaluate(0, false).Y).ToList();
            Assert.Equal(3, chains.Count);
            // The wall from x = 0 to 20 is broken by the door's sides at 8.5 and 11.5.
            Assert.Equal(new[] { 8.5, 3.0, 8.5 }, Segments(chains[0]));
            Assert.Contains(model.Door.Id, chains[0].References.Cast<Reference>().Select(r => r.ElementId));
            // The grid at x = 5 splits the 20 ft wall into 5 and 15.
            Assert.Equal(new[] { 5.0, 15.0 }, Segments(chains[1]));
            Assert.Contains(model.Grid.Id, chains[1].References.Cast<Reference>().Select(r => r.ElementId));
            Assert.Equal(new[] { 20.0 }, Segments(chains[2]));
            double offset = BrinoNo.Revit.SmartDimensions.ExternalCommands.ChangeDimensionOffset.GetOffsetFromConfiguration();
            // The nearest chain is placed at the configured offset beyond Wall1's face at y =
            // -0.5.
            Assert.Equal(-0.5 - offset, chains[0].Curve.Evaluate(0, false).Y, 6);
        }

        /// <summary>
        /// Searches nested containers for the control with this name; Single throws when none or
        /// several match.
        /// </summary>
        private static T Control<T>(System.Windows.Forms.Form form, string name) where T : System.Windows.Forms.Control =>
            (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// PerformClick raises the button's Click event the same way a user click would.
        /// </summary>
        private static void Press(System.Windows.Forms.Form form, string button) => Control<System.Windows.Forms.Button>(form, button).PerformClick();

        [Fact]
        public void SettingsDialogInsertDimensionsTheWallsCrossedByThePickedLine()
        {
            var model = new Model();
            Result result = Result.Failed;

            // A single answer presses Insert on the settings form; the job then uses the queued
            // point and click.
            List<string> shown = AnswerDialogs(() => result = model.Run("OpenSmartDimensionsSettings", new XYZ(2, -5, 0), Click(model.Wall2)),
                f => Press(f, "buttonInsertDimension"));

            Assert.Equal(new[] { "FormCategoryShowDataForm" }, shown);
            Assert.Equal(Result.Succeeded, result);
            Dimension dimension = model.Dimensions.Single();
            Assert.Equal(new[] { model.Wall1.Id, model.Wall1.Id, model.Wall2.Id, model.Wall2.Id },
                dimension.References.Cast<Reference>().Select(r => r.ElementId));
            Assert.Equal(new[] { 1.0, 9.0, 1.0 }, Segments(dimension));
            // Reads the persisted data set's Walls&Framing table and checks that no two rows share
            // a first-column value.
            System.Data.DataTable saved = DataSetSerializationInfo.GetPersited().Ds.Tables["Walls&Framing"];
            Assert.Equal(saved.Rows.Count, saved.Rows.Cast<System.Data.DataRow>().Select(r => r[0]).Distinct().Count());
        }

        [Fact]
        public void TwoCentreLinesGiveTheFirstOneSortedWithItsOwnPoint()
        {
            var model = new Model();
            Grid first;
            using (var t = new Transaction(model.Doc, "grid"))
            {
                t.Start();
                // A second grid at x = 1 joins the one at x = 5; both cross the line y = 0.
                first = Grid.Create(model.Doc, Line.CreateBound(new XYZ(1, -5, 0), new XYZ(1, 15, 0)));
                t.Commit();
            }
            var options = new Options { ComputeReferences = true };
            // Both candidates use identity transforms, with the grid at x = 1 listed first.
            var lines = new List<Tuple<Transform, Line>>
            {
                Tuple.Create(Transform.Identity, (Line)first.get_Geometry(options).Single()),
                Tuple.Create(Transform.Identity, (Line)model.Grid.get_Geometry(options).Single())
            };
            Reference reference = null;
            XYZ point = null;
            // The form's static start and end points are set to the same segment, (0,0) to (10,0),
            // that is passed to the method below.
            FormCategoryShowDataForm._startPoint = new XYZ(0, 0, 0);
            FormCategoryShowDataForm._endPoint = new XYZ(10, 0, 0);

            // The method is called inside the answer while the settings form is open; the grid at
            // x = 1 and its crossing point (1, 0, 0) on the segment are expected.
            AnswerDialogs(() => model.Run("OpenSmartDimensionsSettings"),
                f => ((FormCategoryShowDataForm)f).FindCenterLineFromPossibleCenterLines(lines, Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0)), ref reference, ref point));

            Assert.Equal(first.Id, reference.ElementId);
            // The point's text is given as the message shown if this check fails.
            Assert.True(point.IsAlmostEqualTo(new XYZ(1, 0, 0)), point.ToString());
        }

        [Fact]
        public void WallsConfigurationDialogDimensionsWithThePresetChosenInIt()
        {
            var model = new Model();
            model.Select(model.Wall1);
            Result result = Result.Failed;
            const string preset = "External Walls (Outside Dimensioning)";

            // The answer picks the preset in the combo box before pressing Insert, so the preset
            // used comes from the dialog and not from the file.
            List<string> shown = AnswerDialogs(() => result = model.Run("PreselectedWallsDimensioningConfiguration", new XYZ(12, -5, 0)),
                f =>
                {
                    Control<System.Windows.Forms.ComboBox>(f, "dimensionPresetComboBox").SelectedItem = preset;
                    Press(f, "buttonInsertDimension");
                });

            Assert.Equal(new[] { "WallDimensioningConfigurationForm" }, shown);
            Assert.Equal(Result.Succeeded, result);
            List<Dimension> chains = model.Dimensions.OrderByDescending(d => d.Curve.Evaluate(0, false).Y).ToList();
            Assert.Equal(new[] { 8.5, 3.0, 8.5 }, Segments(chains[0]));
            Assert.Contains(model.Door.Id, chains[0].References.Cast<Reference>().Select(r => r.ElementId));
            Assert.Equal(new[] { 5.0, 15.0 }, Segments(chains[1]));
            Assert.Equal(new[] { 20.0 }, Segments(chains[2]));
            // The preset chosen in the dialog is expected to have been saved as the default table.
            var saved = (DataSetSerializationInfo)ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            Assert.Equal(preset, saved.DefaultTableName);
        }

        [Fact]
        public void WallsConfigurationSaveAsStoresTheFiltersUnderTheNewName()
        {
            var model = new Model();
            model.Select(model.Wall1);

            List<string> shown = AnswerDialogs(() => model.Run("PreselectedWallsDimensioningConfiguration", new XYZ(12, -5, 0)),
                f =>
                {
                    Control<System.Windows.Forms.ComboBox>(f, "dimensionPresetComboBox").SelectedItem = "External Walls (Outside Dimensioning)";
                    // Orientation filtering is switched off before saving under a new name.
                    Control<System.Windows.Forms.CheckBox>(f, "checkBoxFilterByOrentation").Checked = false;
                    // Save As opens a second modal dialog. Posting both presses with BeginInvoke
                    // lets this answer return first, so FormGetValue receives the next answer, and
                    // Close is pressed only after Save As returns.
                    f.BeginInvoke((Action)(() =>
                    {
                        Press(f, "buttonSaveAs");
                        Press(f, "buttonClose");
                    }));
                },
                f =>
                {
                    // Names the new preset Facade and confirms it.
                    Control<System.Windows.Forms.TextBox>(f, "textBoxValue").Text = "Facade";
                    Press(f, "buttonOK");
                });

            Assert.Equal(new[] { "WallDimensioningConfigurationForm", "FormGetValue" }, shown);
            var saved = (DataSetSerializationInfo)ApplicationData.DeserializeXml(typeof(DataSetSerializationInfo), PreselectedWallDimensioningXML.xmlFileName, true);
            // A table and a filter entry named Facade are expected, and the false architectural
            // flag goes with the orientation box having been cleared.
            Assert.True(saved.Ds.Tables.Contains("Facade"));
            FilteringCategoriesAndName filters = Assert.Single(saved.filteringCategoriesAndName, x => x.name == "Facade");
            Assert.False(filters.architectural);
        }

        [Fact]
        public void WallsConfigurationTakesATextEditInTheFirstRowLabel()
        {
            var model = new Model();
            model.Select(model.Wall1);
            Result result = Result.Failed;
            Exception edit = null;

            AnswerDialogs(() => result = model.Run("PreselectedWallsDimensioningConfiguration", new XYZ(12, -5, 0)),
                f =>
                {
                    Control<System.Windows.Forms.ComboBox>(f, "dimensionPresetComboBox").SelectedItem = "External Walls (Outside Dimensioning)";
                    // Record.Exception returns whatever the cell edit throws, or null, so the test
                    // asserts after the dialog has closed instead of failing inside the answer.
                    edit = Record.Exception(() => Control<System.Windows.Forms.DataGridView>(f, "dgData")[0, 0].Value = "Walls");
                    Press(f, "buttonInsertDimension");
                });

            Assert.Null(edit);
            Assert.Equal(Result.Succeeded, result);
            // Any dimension is enough here; the test checks that the job still runs after the cell
            // edit.
            Assert.NotEmpty(model.Dimensions);
        }

        [Fact]
        public void WallDimensioningDialogDimensionsTheGridsAlongThePickedWall()
        {
            var model = new Model();
            Grid second;
            using (var t = new Transaction(model.Doc, "grid"))
            {
                t.Start();
                // Adds a second grid at x = 15, which is 10 ft from the grid at x = 5.
                second = Grid.Create(model.Doc, Line.CreateBound(new XYZ(15, -5, 0), new XYZ(15, 15, 0)));
                t.Commit();
            }
            Result result = Result.Failed;

            // The picks are queued in this order: the click on Wall1, a null pick, then the point
            // at y = -5.
            List<string> shown = AnswerDialogs(() => result = model.Run("InsertWallDimensioning", Click(model.Wall1), null, new XYZ(12, -5, 0)),
                f =>
                {
                    // Turns on the option for grids that cross the wall; pressing OK runs the job
                    // with that choice.
                    Control<System.Windows.Forms.CheckBox>(f, "cbIntersectingGrids").Checked = true;
                    Press(f, "buttonOK");
                });

            Assert.Equal(new[] { "WallDimensioning" }, shown);
            Assert.Equal(Result.Succeeded, result);
            Dimension dimension = model.Dimensions.Single();
            // Only the two grids are referenced, 10 ft apart, on a line through the picked point
            // at y = -5.
            Assert.Equal(new[] { model.Grid.Id, second.Id }, dimension.References.Cast<Reference>().Select(r => r.ElementId));
            Assert.Equal(10, dimension.Value.Value, 6);
            Assert.Equal(-5, dimension.Curve.Evaluate(0, false).Y, 6);
            // The grid choice is expected to be saved in the wall profile file.
            var saved = (WallDimesioningSerializationInfo)ApplicationData.DeserializeXml(typeof(WallDimesioningSerializationInfo), "WallDimensionProfiles.xml");
            Assert.True(saved.Grids);
        }

        [Fact]
        public void HelpUpdateAndAboutAreShown()
        {
            var model = new Model();
            // CaptureConsole returns the console text written while the three commands run.
            string shown = CaptureConsole(() =>
            {
                new BrinoNo.Revit.SmartDimensions.Commands.EHelpWeb().Start(model.UiApp);
                new BrinoNo.Revit.SmartDimensions.Commands.commandUpdate().Start(model.UiApp);
                new BrinoNo.Revit.SmartDimensions.Commands.About().Start(model.UiApp);
            });

            string[] lines = shown.Split('\n');
            // The output must contain exactly two lines that open an http link and one line that
            // shows the About dialog.
            Assert.Equal(2, lines.Count(l => l.StartsWith("Open link: http")));
            Assert.Contains(lines, l => l.StartsWith("Dialog [About] Smart Dimensions"));
        }
    }
}
