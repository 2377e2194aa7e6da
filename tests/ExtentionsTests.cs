/*
 * Exercises several Revit extension tools against documents that are built in memory inside
 * transactions. The tools covered are licence gating, grid renaming from saved settings (on demand
 * and automatic), letter numbering, sort-mark numbering (directly and through its dialog), duct
 * chart fitting, and room wall segment matching. Settings are serialized into a fresh folder
 * registered through ConfigAppDomain, so tests that read saved settings do not see each other's
 * files. Dialogs and console output are handled with the TestUser helpers AnswerDialogs, Note,
 * CaptureConsole and InTransaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using System.Data;
using Autodesk.Revit.DB.Architecture;
using BrinoNo.Revit.Extentions.Common.Controls.RoomData.Forms;
using BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using BrinoNo.Revit.Extentions.Common.Controls.RoomData.Forms.ChartParser;
using BrinoNo.Revit.Extentions.Common.Controls.SortGrids;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using BrinoNo.Revit.Extentions.Licencing;
using Xunit;
using static BrinoNo.Tests.TestUser;

namespace BrinoNo.Tests
{
    public class ExtentionsTests
    {
        [Fact]
        public void LicenceServerRefusesProtectedToolsAndTellsTheUser()
        {
            // returned starts as true, so the assertion on it proves the function actually
            // returned false.
            bool ran = false, returned = true;
            var said = new List<string>();
            // Two answers are supplied, one per launch attempt. Both collect what the dialogs say
            // into said, which the last assertion checks.
            List<string> dialogs = AnswerDialogs(() =>
            {
                LicencingManager.LaunchProtectedTool(() => ran = true);
                returned = LicencingManager.LaunchProtectedToolFunction(() => ran = true);
            }, Note(said), Note(said));

            Assert.False(ran);
            Assert.False(returned);
            Assert.Equal(2, dialogs.Count);
            Assert.All(said, s => Assert.Contains("licence", s));
        }

        [Fact]
        public void GridsAreRenamedByGroupInCoordinateOrder()
        {
            // The second argument is the first mark of each group, as the expected names starting
            // at "1" and at "A" show.
            var settings = new SortGridsXmlObject();
            settings.Add("V", new SortGridsSettings("V", "1", false, false, true));
            settings.Add("H", new SortGridsSettings("H", "A", false, false, true));
            settings.Add("D", new SortGridsSettings("D", "1", false, false, true));
            settings.Add("C", new SortGridsSettings("C", "1", false, false, true));
            // Only the V and H groups are marked as selected, so the D and C settings are saved
            // but not applied.
            settings.previouslySelectedSettings = "V,H";
            string folder = "BrinoNoTests-" + Guid.NewGuid().ToString("N");
            // Pointing the product folder at a fresh name keeps this test's serialized settings
            // apart from other tests and runs.
            BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_ProductDOC2", folder);
            BrinoNo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(settings, FormSortGrids.XmlFileName, folder,
                BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2", "Extentions"));

            var doc = new Document();
            var names = new Dictionary<string, Grid>();
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // There are vertical grids at x = 20, 5 and 12, with x5 drawn top to bottom, and
                // horizontal grids at y = 30 and 10. Creation order differs from coordinate order
                // on purpose.
                names["x20"] = Grid.Create(doc, Line.CreateBound(new XYZ(20, 0, 0), new XYZ(20, 50, 0)));
                names["y30"] = Grid.Create(doc, Line.CreateBound(new XYZ(0, 30, 0), new XYZ(50, 30, 0)));
                names["x5"] = Grid.Create(doc, Line.CreateBound(new XYZ(5, 50, 0), new XYZ(5, 0, 0)));
                names["y10"] = Grid.Create(doc, Line.CreateBound(new XYZ(0, 10, 0), new XYZ(50, 10, 0)));
                names["x12"] = Grid.Create(doc, Line.CreateBound(new XYZ(12, 0, 0), new XYZ(12, 50, 0)));
                // y10 gets a name outside both numbering sequences before sorting.
                names["y10"].Name = "H1";
                t.Commit();
            }

            var said = new List<string>();
            // One answer is given because one warning dialog is expected. CaptureConsole keeps the
            // tool's console output out of the test log.
            CaptureConsole(() => AnswerDialogs(() => SortGrids.Sort(doc, false, "Sort Grids"), Note(said)));

            // Vertical grids go first; "2" is still held by a horizontal grid then, so x12 keeps a
            // pseudo mark and the user is warned.
            Assert.Equal(new[] { "1", "2'", "3", "A", "B" },
                new[] { "x5", "x12", "x20", "y10", "y30" }.Select(k => names[k].Name).ToArray());
            // The single recorded dialog text is expected to be the three message identifiers
            // separated by spaces.
            Assert.Equal(new[] { "messageUnableChangeGridNames messageNamesUseOtherGrids messagePseudoMarks" }, said);
            // The tool must leave no transaction open after it returns.
            Assert.False(doc.IsModifiable);

            // The first sort gave the horizontal grids A and B, so "2" is now free. The second run
            // gives x12 a plain "2" and has no conflict left to report.
            CaptureConsole(() => SortGrids.Sort(doc, false, "Sort Grids"));
            Assert.Equal("2", names["x12"].Name);
        }

        [Fact]
        public void AnAddedGridIsRenumberedByTheSavedSettingsWhenAutomaticSortingIsOn()
        {
            // With automatic sorting on, the V settings are applied whenever grids change, not
            // only when the user asks.
            var settings = new SortGridsXmlObject { previouslySelectedSettings = "V", automaticallySortGrids = true };
            settings.Add("V", new SortGridsSettings("V", "1", false, false, true));
            string folder = "BrinoNoTests-" + Guid.NewGuid().ToString("N");
            BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_ProductDOC2", folder);
            BrinoNo.Utilities.AppDomainUtils.ApplicationData.SerializeXml(settings, FormSortGrids.XmlFileName, folder,
                BrinoNo.Utilities.AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_SubProductDOC2", "Extentions"));
            var doc = new Document();
            // Registers the grid updater for the active add-in. The finally block below
            // unregisters it so it cannot fire in later tests.
            SortGrids.EnableDisableAutoSortGridsTrigger(doc.Application.ActiveAddInId);
            try
            {
                // Each grid is created and committed in its own transaction. x20 comes first but
                // ends as "2", because renumbering follows X order: 5 gives "1" and 20 gives "2".
                Grid x20 = InTransaction(doc, () => Grid.Create(doc, Line.CreateBound(new XYZ(20, 0, 0), new XYZ(20, 50, 0))));
                Grid x5 = InTransaction(doc, () => Grid.Create(doc, Line.CreateBound(new XYZ(5, 0, 0), new XYZ(5, 50, 0))));

                Assert.Equal(new[] { "1", "2" }, new[] { x5.Name, x20.Name });
            }
            finally
            {
                GridUpdater.UnregisterUpdater(doc.Application.ActiveAddInId);
            }
        }

        [Fact]
        public void GridLettersContinuePastTheAlphabet()
        {
            var latin = new AlphabetInfo();
            // Letters count in base 26 with no zero digit. 26 is Z, 27 is A then A, and 52 is
            // 1×26+26, which is A then Z.
            Assert.Equal(new[] { "Z", "AA", "AZ" }, new[] { 26, 27, 52 }.Select(n => MyFunc.NumberToLetter(n, latin)).ToArray());
            // AB reverses that: 1×26 + 2 = 28.
            Assert.Equal(28, MyFunc.LetterToNumber("AB", latin));
            // The alphabet is picked from a sample character, and the lower-case form of its
            // second letter is expected.
            Assert.Equal("б", MyFunc.NumberToLetterLower(2, AlphabetInfo.GetAlphabetInfoFromCharacter("а")));
        }

        [Fact]
        public void SortMarkNumbersEachGroupByItsNumberByValues()
        {
            var doc = new Document();
            var doors = new List<Element>();
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // There are seven doors, given as (level, width, mark mode). "locked" passes true
                // as the mark parameter's last flag, and null gives the door no mark parameter at
                // all. These last two are the doors expected to end up in notWritten.
                foreach (var (level, width, mark) in new[] { ("L1", 3.0, "mark"), ("L2", 5.0, "mark"), ("L1", 2.0, "mark"), ("L2", 4.0, "mark"), ("L1", 3.0, "mark"), ("L1", 1.0, "locked"), ("L2", 1.0, null) })
                {
                    Element door = doc.AddElement(new Element());
                    door.SetCategoryInternal(BuiltInCategory.OST_Doors);
                    door.AddParameter(new InternalDefinition("Level", BuiltInParameter.INVALID, SpecTypeId.String.Text, null), StorageType.String, level);
                    door.AddParameter(new InternalDefinition("Width", BuiltInParameter.INVALID, SpecTypeId.Length, null), StorageType.Double, width);
                    if (mark != null)
                        door.AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "", mark == "locked");
                    doors.Add(door);
                }
                t.Commit();
            }

            var config = new SMConfig(doors[0].Category, "Mark");
            SMParameters parameters = SMParameterAnalizer.CollectParameters(config, doors);
            // Level splits the doors into groups, and Width sets the number within each group.
            config.ParamsGroupBy.Add(parameters.Find(p => p.DisplayName == "Level"));
            config.ParamsNumberBy.Add(parameters.Find(p => p.DisplayName == "Width"));
            // The mark becomes the Level value, then "-", then the number.
            config.Mark.Insert(0, new SMMarkPart(parameters.Find(p => p.DisplayName == "Level"), "", "-"));
            config.FixAndRemoveNonAvailableParams(parameters);
            Assert.True(config.PredefinedParameters.ParameterSortMark.Exists);

            var sorted = new List<Element>();
            var notMatched = new List<Element>();
            var notWritten = new List<Tuple<Element, RenumberSetParameterResult>>();
            using (var t = new Transaction(doc, "number"))
            {
                t.Start();
                SMNumbering.SortMarkElements(doc, doors, config, ref sorted, ref notMatched, ref notWritten);
                t.Commit();
            }

            // Within a group the number is the rank of the width, and equal widths share a number.
            // L1 has widths 1 (locked), 2, 3, 3, which rank 1, 2, 3, 3. L2 has 1 (no mark), 4, 5,
            // which rank 1, 2, 3. Doors that cannot be written still take rank 1.
            Assert.Equal(new[] { "L1-3", "L2-3", "L1-2", "L2-2", "L1-3" },
                doors.Take(5).Select(d => d.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString()).ToArray());
            // Only written doors are sorted. L1 comes first by width: door 2 (width 2), then doors
            // 0 and 4 (width 3, in input order). L2 follows: door 3 (width 4), then door 1 (width
            // 5).
            Assert.Equal(new[] { 2, 0, 4, 3, 1 }, sorted.Select(d => doors.IndexOf(d)).ToArray());
            // The locked door is expected to give NoAccess and the door without a mark parameter
            // ParameterSetProblem. The results are ordered by door index so the assertion does not
            // depend on processing order.
            Assert.Equal(new[] { RenumberSetParameterResult.NoAccess, RenumberSetParameterResult.ParameterSetProblem },
                notWritten.OrderBy(x => doors.IndexOf(x.Item1)).Select(x => x.Item2).ToArray());
        }
        [Fact]
        public void SortMarkDialogNumbersTheCategoryByItsSavedConfigurationOnlyOnOk()
        {
            var doc = new Document("Sort project");
            var application = new Autodesk.Revit.ApplicationServices.Application();
            application.Activate(doc);
            var uiApp = new Autodesk.Revit.UI.UIApplication(application);
            var doors = new List<Element>();
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                // Levels are interleaved and every door starts as "old", so any change shows which
                // answer wrote marks.
                foreach (string level in new[] { "L2", "L1", "L2", "L1", "L1" })
                {
                    Element door = doc.AddElement(new Element());
                    door.SetCategoryInternal(BuiltInCategory.OST_Doors);
                    door.AddParameter(new InternalDefinition("Level", BuiltInParameter.INVALID, SpecTypeId.String.Text, null), StorageType.String, level);
                    door.AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "old");
                    doors.Add(door);
                }
                t.Commit();
            }
            Category category = doors[0].Category;
            string folder = Path.Combine(Path.GetTempPath(), "BrinoNoTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The repository lives in a fresh temporary folder. It starts with one configuration,
            // which is given Level grouping and a Level prefix and then saved as "By level".
            var repository = new BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig.SMConfigRepository(folder, category, "Mark");
            SMConfig byLevel = repository.Configurations.Single().Item;
            SMParameter levelParameter = SMParameterAnalizer.CollectParameters(byLevel, doors).Find(p => p.DisplayName == "Level");
            byLevel.ParamsGroupBy.Add(levelParameter);
            byLevel.Mark.Insert(0, new SMMarkPart(levelParameter, "", "-"));
            repository.SaveAs(repository.Configurations.Single(), "By level");

            // Runs the sort while a timer answers its modal dialogs. Every 50 ms the timer takes
            // the last visible modal form, gives FormSortMark the chosen answer and any other
            // dialog Cancel, and closes it so the modal call returns.
            string[] Sort(System.Windows.Forms.DialogResult answer, out BrinoNo.Global.FormExitCodes code)
            {
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    var form = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().LastOrDefault(f => f.Visible && f.Modal);
                    if (form == null) return;
                    form.DialogResult = form.GetType().Name == "FormSortMark" ? answer : System.Windows.Forms.DialogResult.Cancel;
                    form.Close();
                };
                string parameterName = "Mark";
                List<Element> elements = null;
                // The timer is started before Sort is called, because Sort blocks in a modal
                // dialog whose message loop drives the timer ticks.
                timer.Start();
                using (var t = new Transaction(doc, "sort"))
                {
                    t.Start();
                    code = BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.SortMarkFunctions.Sort(uiApp, category, ref parameterName, ref elements, out List<Element> sorted, folder, folder);
                    t.Commit();
                }
                timer.Stop();
                timer.Dispose();
                return doors.Select(d => d.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString()).ToArray();
            }

            // Cancel leaves every mark as "old" even though the transaction commits, and reports
            // that no work was done.
            Assert.Equal(new[] { "old", "old", "old", "old", "old" }, Sort(System.Windows.Forms.DialogResult.Cancel, out var cancelled));
            Assert.Equal(BrinoNo.Global.FormExitCodes.FormResultNoWorkComplete, cancelled);
            // With OK, the saved configuration numbers each level in element order. The L2 doors
            // at indices 0 and 2 become 1 and 2, and the L1 doors at indices 1, 3 and 4 become 1,
            // 2 and 3.
            Assert.Equal(new[] { "L2-1", "L1-1", "L2-2", "L1-2", "L1-3" }, Sort(System.Windows.Forms.DialogResult.OK, out var numbered));
            Assert.Equal(BrinoNo.Global.FormExitCodes.FormResultOkWorkComplete, numbered);
        }

        [Fact]
        public void DuctChartFitsTheBFormulaOverTheTypeWidths()
        {
            // Chart points for each width lie on lg p = 2 lg Q + b, with b = -1 + 0.5 lg(width in mm).
            ChartFamily Chart(Document family, params double[] widthsMm)
            {
                // A is the slope of the chart, 2 in this test.
                var chart = new ChartFamily { A = 2 };
                FamilyManager fm = family.FamilyManager;
                using (var t = new Transaction(family, "chart"))
                {
                    t.Start();
                    FamilyParameter width = fm.AddParameter("Duct Width", GroupTypeId.Geometry, SpecTypeId.Length, false);
                    foreach (double mm in widthsMm)
                    {
                        FamilyType type = fm.NewType("W" + mm);
                        // Revit stores lengths in feet, so millimetres are divided by 304.8. The
                        // value goes to the type that NewType just made current.
                        fm.Set(width, mm / 304.8);
                        double b = -1 + 0.5 * Math.Log10(mm);
                        // Each type gets one chart point at Q = 100. Since lg 100 = 2, lg p = 2×2
                        // + b. For 200 mm, b = -1 + 0.5×2.301 ≈ 0.150, so p ≈ 10^4.150 ≈ 14142.
                        chart.chartFamilyTypes.Add(new ChartFamilyType(family, null) { familyType = type, TypePointForB = new MyPoint(100, Math.Pow(10, 2 * 2 + b)) });
                    }
                    chart.WriteAParameterToAllTypes(family);
                    chart.CalculateBParameterFormulaForAllTypes(family);
                    t.Commit();
                }
                return chart;
            }

            var doc = new Document("Terminal", "", true);
            ChartFamily fitted = Chart(doc, 200, 400, 800);
            FamilyManager manager = doc.FamilyManager;
            // Fitting b against lg(width) over 200, 400 and 800 mm recovers the constants used to
            // build the points: -1 and 0.5.
            Assert.Equal(-1, fitted.BFormulaCofficients.X, 6);
            Assert.Equal(0.5, fitted.BFormulaCofficients.Y, 6);
            using (var t = new Transaction(doc, "flow"))
            {
                t.Start();
                foreach (ChartFamilyType type in fitted.chartFamilyTypes)
                {
                    manager.CurrentType = type.familyType;
                    // Setting Air Flow to 100 on every type lets the stored formulas reproduce
                    // each type's chart point.
                    manager.Set(manager.get_Parameter("Air Flow"), 100.0);
                }
                t.Commit();
            }
            foreach (ChartFamilyType type in fitted.chartFamilyTypes)
            {
                Assert.Equal(type.B, type.familyType.AsDouble(manager.get_Parameter("b")).Value, 9);
                Assert.Equal(type.B, type.familyType.AsDouble(manager.get_Parameter("b_formula")).Value, 6);
                // The computed pressure drop must match the point the type was built from, within
                // three decimals.
                Assert.Equal(type.TypePointForB.Y, type.familyType.AsDouble(manager.get_Parameter("Air Pressure Drop")).Value, 3);
            }
            // 390 mm lies closest to the 400 mm type.
            Assert.Equal("W400", fitted.GetBestFittingDiameter(390).Value.Name);

            // One width gives no line: the coefficients are not numbers and no formula is stored.
            var single = new Document("Single", "", true);
            ChartFamily one = Chart(single, 400);
            Assert.True(double.IsNaN(one.BFormulaCofficients.Y));
            Assert.False(single.FamilyManager.get_Parameter("b_formula").IsDeterminedByFormula);
            // A chart with no types has nothing to choose from and throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ChartFamily().GetBestFittingDiameter(400));
        }
        [Fact]
        public void RoomWallSegmentsJoinPerWallAndTakeTheRoomSideMaterial()
        {
            var doc = new Document();
            Room room, unplaced;
            Wall south, east, north, west;
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                Level level = Level.Create(doc, 0);
                ElementId brick = Material.Create(doc, "Brick"), plaster = Material.Create(doc, "Plaster");
                WallType type = doc.AddElement(new WallType());
                // The wall is 1 ft thick: 0.8 ft of brick and 0.2 ft of plaster as the Finish2
                // layer.
                type.AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", StorageType.Double, 1.0);
                type.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new[]
                {
                    new CompoundStructureLayer(0.8, MaterialFunctionAssignment.Structure, brick),
                    new CompoundStructureLayer(0.2, MaterialFunctionAssignment.Finish2, plaster),
                }));
                Wall NewWall(double x0, double y0, double x1, double y1)
                {
                    Wall wall = doc.AddElement(new Wall());
                    wall.SetTypeIdInternal(type.Id);
                    wall.LevelId = level.Id;
                    wall.Location = new LocationCurve(Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)));
                    return wall;
                }
                // Orientation points outwards except for the north wall, which is drawn the other way.
                south = NewWall(20.5, -0.5, -0.5, -0.5);
                east = NewWall(20.5, 10.5, 20.5, -0.5);
                north = NewWall(19.8, 10.5, -0.5, 10.5);
                west = NewWall(-0.5, -0.5, -0.5, 10.5);
                unplaced = doc.AddElement(new Room());
                room = doc.AddElement(new Room());
                room.LevelId = level.Id;
                XYZ P(double x, double y) => new XYZ(x, y, 0);
                KeyValuePair<Curve, ElementId> S(XYZ a, XYZ b, Element by) => new KeyValuePair<Curve, ElementId>(Line.CreateBound(a, b), by?.Id);
                // The room boundary has six pieces. Ids 0 and 1 are the south wall split at x =
                // 12, id 2 is the east wall, and id 3 is a 0.2 ft wall-less gap. Id 4 is the north
                // wall and id 5 is a 10 ft wall-less west side.
                room.AddBoundaryLoopInternal(new[]
                {
                    S(P(0, 0), P(12, 0), south), S(P(12, 0), P(20, 0), south), S(P(20, 0), P(20, 10), east),
                    S(P(20, 10), P(19.8, 10), null), S(P(19.8, 10), P(0, 10), north), S(P(0, 10), P(0, 0), null),
                });
                t.Commit();
            }

            // The two south pieces are joined into one line from x = 0 to 20.
            Line southFull = RoomWalls.GetBoundaryLineFull(room, south);
            Assert.Equal(new[] { 0.0, 20.0 }, new[] { southFull.GetEndPoint(0).X, southFull.GetEndPoint(1).X });
            // The nearest boundary curve to (10, 9.7) is the north piece, which starts at (19.8,
            // 10).
            Assert.True(RoomWalls.GetBoundaryCurveAtPointNearest(room, new XYZ(10, 9.7, 0)).GetEndPoint(0).IsAlmostEqualTo(new XYZ(19.8, 10, 0)));
            // The west wall has no boundary segment in the room, so no line is found for it.
            Assert.Null(RoomWalls.GetBoundaryLineFull(room, west));
            Assert.Null(RoomWalls.GetBoundaryCurveAtPointNearest(unplaced, XYZ.Zero));

            // Builds the segment and display tables that SetWallData is given, as the helper at
            // the end of the class describes.
            var (segments, display) = RoomWallTables(doc, room);

            RoomWalls.SetWallData(null, segments, display);

            // The 0.2 ft piece without a wall joins the east wall; the 10 ft one is dropped from both tables.
            var result = segments.Rows.Cast<DataRow>().ToDictionary(r => (int)r["zaltezaId"], r => ((int)r["WallId"], (string)r["Material"]));
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, result.Keys.OrderBy(k => k).ToArray());
            Assert.Equal(5, display.Rows.Count);
            // Plaster is the finish layer, and the outward-drawn south and east walls are expected
            // to show it to the room. The north wall is drawn the other way and is expected to
            // show brick.
            Assert.Equal((east.Id.IntegerValue, "Plaster"), result[3]);
            Assert.Equal((south.Id.IntegerValue, "Plaster"), result[0]);
            Assert.Equal((north.Id.IntegerValue, "Brick"), result[4]);
        }
        [Fact]
        public void RoomWallPieceMatchedOnlyByItsEndTakesTheNextWallUnderACommaDecimalCulture()
        {
            var doc = new Document();
            Room room;
            Wall south;
            using (var t = new Transaction(doc, "model"))
            {
                t.Start();
                Level level = Level.Create(doc, 0);
                Wall NewWall(double x0, double y0, double x1, double y1)
                {
                    Wall wall = doc.AddElement(new Wall());
                    wall.LevelId = level.Id;
                    wall.Location = new LocationCurve(Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)));
                    return wall;
                }
                south = NewWall(20.5, -0.5, -0.5, -0.5);
                Wall east = NewWall(20.5, 10.5, 20.5, -0.5), north = NewWall(20.5, 10.5, -0.5, 10.5);
                room = doc.AddElement(new Room());
                room.LevelId = level.Id;
                XYZ P(double x, double y) => new XYZ(x, y, 0);
                KeyValuePair<Curve, ElementId> S(XYZ a, XYZ b, Element by) => new KeyValuePair<Curve, ElementId>(Line.CreateBound(a, b), by?.Id);
                // The west side has no wall: a long piece, then a 0.1 ft one that only the south wall's start meets.
                room.AddBoundaryLoopInternal(new[]
                {
                    S(P(0, 0), P(20, 0), south), S(P(20, 0), P(20, 10), east), S(P(20, 10), P(0, 10), north),
                    S(P(0, 10), P(0, 0.1), null), S(P(0, 0.1), P(0, 0), null),
                });
                t.Commit();
            }
            // There are five pieces here. Id 3 is the long wall-less west side, and id 4 is the
            // 0.1 ft piece whose end (0, 0) is also the start of the south boundary.
            var (segments, display) = RoomWallTables(doc, room);

            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The thread culture switches to one with comma decimals for this call only. It is
            // restored in finally so later tests on the same thread keep their culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { RoomWalls.SetWallData(null, segments, display); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

            var result = segments.Rows.Cast<DataRow>().ToDictionary(r => (int)r["zaltezaId"], r => (int)r["WallId"]);
            // Id 3 is dropped, while id 4 is kept and given the south wall, which its end touches.
            Assert.Equal(new[] { 0, 1, 2, 4 }, result.Keys.OrderBy(k => k).ToArray());
            Assert.Equal(south.Id.IntegerValue, result[4]);
            Assert.Equal(4, display.Rows.Count);
        }

        /// <summary>
        /// Builds one row per boundary segment, with its id and end points. Wall, room and a fixed
        /// 10 ft height are filled only when the segment's element is a Wall, so wall-less pieces
        /// keep WallId as DBNull. Material is left empty for SetWallData to fill. The display table
        /// holds just the id and wall id of each segment.
        /// </summary>
        private static (DataTable segments, DataTable display) RoomWallTables(Document doc, Room room)
        {
            var segments = new DataTable();
            segments.Columns.Add("zaltezaId", typeof(int));
            foreach (string column in new[] { "WallId", "RoomId", "MaterialId" }) segments.Columns.Add(column, typeof(int));
            foreach (string column in new[] { "WallElement", "RoomElement" }) segments.Columns.Add(column, typeof(object));
            foreach (string column in new[] { "WallHeight", "LineStartX", "LineStartY", "LineStartZ", "LineEndX", "LineEndY", "LineEndZ" }) segments.Columns.Add(column, typeof(double));
            segments.Columns.Add("Material", typeof(string));
            var display = new DataTable();
            display.Columns.Add("zaltezaId", typeof(int));
            display.Columns.Add("WallId", typeof(int));
            int id = 0;
            foreach (BoundarySegment segment in RoomWalls.GetBoundarySegments(room))
            {
                DataRow row = segments.NewRow();
                row["zaltezaId"] = id;
                Curve curve = segment.GetCurve();
                row["LineStartX"] = curve.GetEndPoint(0).X; row["LineStartY"] = curve.GetEndPoint(0).Y; row["LineStartZ"] = curve.GetEndPoint(0).Z;
                row["LineEndX"] = curve.GetEndPoint(1).X; row["LineEndY"] = curve.GetEndPoint(1).Y; row["LineEndZ"] = curve.GetEndPoint(1).Z;
                if (doc.GetElement(segment.ElementId) is Wall wall)
                {
                    row["WallId"] = wall.Id.IntegerValue; row["WallElement"] = wall; row["WallHeight"] = 10.0;
                    row["RoomId"] = room.Id.IntegerValue; row["RoomElement"] = room;
                }
                segments.Rows.Add(row);
                display.Rows.Add(id, row["WallId"]);
                id++;
            }
            return (segments, display);
        }
    }
}
