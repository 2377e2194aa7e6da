/*
 * Tests the insert-elements panel end to end on a small in-memory Revit model. Each test builds a
 * Model, which also writes a one-rule library to its own temp folder. It then opens the panel over
 * a grid of host elements and drives the panel's controller in order: expand the component tree to
 * a family type, select it, add it, insert into the model. Afterwards the test checks the placed
 * instances, the inserted count, the cleared selection and that no transaction is left open.
 * Console and dialog output are captured with the TestUser helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.InsertElements.ByCategory;
using BrinoNo.Revit.Extentions.InsertElements.InsertElements;
using BrinoNo.Revit.Extentions.VB;
using Xunit;
using static BrinoNo.Tests.TestUser;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace BrinoNo.Tests
{
    public class InsertElementsTests
    {
        /// <summary>
        /// A room 20 x 10 ft bounded by four 1 ft walls (centred half a foot outside it), two 3 ft
        /// windows in the south wall (the second at x = 15), a window with no wall, and a radiator
        /// family (not hosted) whose instances take a "Heating Zone"; a rules library that places
        /// it under windows, 0.1 m into the room at 0.2 m above the floor.
        /// </summary>
        private sealed class Model
        {
            public Document Doc = new Document();
            public UIApplication UiApp;
            public Room Room;
            public Wall South;
            public List<FamilyInstance> Windows = new List<FamilyInstance>();
            public FamilySymbol Radiator;
            /// <summary>
            /// Each model gets a fresh temp folder, so rule libraries written by one test never
            /// leak into another.
            /// </summary>
            public string Library = Path.Combine(Path.GetTempPath(), "BrinoNoRules" + Guid.NewGuid().ToString("N"));

            public Model()
            {
                var app = new Application();
                app.Activate(Doc);
                UiApp = new UIApplication(app);
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    Level level = Level.Create(Doc, 0);
                    var wallType = Doc.AddElement(new WallType());
                    // A wall width of 1 ft, with centrelines half a foot outside the room, puts
                    // each wall's inner face exactly on the room edge. For example, the south face
                    // lies at y = 0.
                    wallType.AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", StorageType.Double, 1.0);
                    Wall AddWall(double x0, double y0, double x1, double y1)
                    {
                        var wall = Doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0))), LevelId = level.Id });
                        wall.SetTypeIdInternal(wallType.Id);
                        return wall;
                    }
                    // The south wall runs from x = 20.5 to x = -0.5, so its direction is -X.
                    South = AddWall(20.5, -0.5, -0.5, -0.5);
                    Wall east = AddWall(20.5, 10.5, 20.5, -0.5), north = AddWall(-0.5, 10.5, 20.5, 10.5), west = AddWall(-0.5, -0.5, -0.5, 10.5);
                    Room = Doc.AddElement(new Room { LevelId = level.Id, Location = new LocationPoint(new XYZ(10, 5, 0)) });
                    KeyValuePair<Curve, ElementId> S(double x0, double y0, double x1, double y1, Wall by) =>
                        new KeyValuePair<Curve, ElementId>(Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)), by.Id);
                    // Each boundary segment is tied to the wall that bounds it, and the loop runs
                    // counter-clockwise along the inner faces from (0,0) to (20,0), (20,10) and
                    // (0,10).
                    Room.AddBoundaryLoopInternal(new[] { S(0, 0, 20, 0, South), S(20, 0, 20, 10, east), S(20, 10, 0, 10, north), S(0, 10, 0, 0, west) });

                    var windowFamily = Doc.AddElement(new Family());
                    windowFamily.AddParameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR, "Host", StorageType.Integer, (int)FamilyHostingBehavior.Wall);
                    var windowType = Doc.AddElement(new FamilySymbol { FamilyId = windowFamily.Id });
                    windowType.SetCategoryInternal(BuiltInCategory.OST_Windows);
                    windowType.AddParameter(BuiltInParameter.FAMILY_WIDTH_PARAM, "Width", StorageType.Double, 3.0);
                    // The third entry has no host wall, so its HostId becomes InvalidElementId.
                    // That window is used to check that placement skips windows without a wall.
                    foreach (var (x, host) in new[] { (10.0, South), (15.0, South), (5.0, (Wall)null) })
                    {
                        // Windows sit on the south wall's centreline at y = -0.5, and only x
                        // differs between them.
                        var window = Doc.AddElement(new FamilyInstance { Location = new LocationPoint(new XYZ(x, -0.5, 0)), HostId = host?.Id ?? ElementId.InvalidElementId, LevelId = level.Id });
                        window.SetCategoryInternal(BuiltInCategory.OST_Windows);
                        window.SetTypeIdInternal(windowType.Id);
                        // Each window carries its own zone value built from x. For example, 10.0
                        // gives "Zone 10" and 15.0 gives "Zone 15". These are the values the
                        // radiators are later expected to receive.
                        window.AddParameter(new InternalDefinition("Heating Zone", BuiltInParameter.INVALID, SpecTypeId.String.Text, null), StorageType.String, "Zone " + x);
                        Windows.Add(window);
                    }

                    var family = Doc.AddElement(new Family());
                    family.SetNameInternal("Panel Radiator");
                    family.AddParameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR, "Host", StorageType.Integer, (int)FamilyHostingBehavior.None);
                    // The radiator family declares the same "Heating Zone" instance parameter with
                    // no value, so placed radiators have a slot for the value taken from their
                    // window.
                    family.InstanceParameters.Add(new FamilyXmlParameter(new InternalDefinition("Heating Zone", BuiltInParameter.INVALID, SpecTypeId.String.Text, null), StorageType.String, null));
                    Radiator = Doc.AddElement(new FamilySymbol { FamilyId = family.Id });
                    Radiator.SetCategoryInternal(BuiltInCategory.OST_MechanicalEquipment);
                    Radiator.SetNameInternal("600 x 1200");
                    t.Commit();
                }

                // The rule values are in metres; the first test expects Elevation 0.2 and Offset
                // 0.1 to show up in the model as 0.2 / 0.3048 and 0.1 / 0.3048 feet.
                var parameters = new RuleParameterSet();
                parameters.AddRuleParameterDouble("Elevation", "Elevation", 0.2);
                parameters.AddRuleParameterDouble("Offset", "Offset", 0.1);
                parameters.AddRuleParameterDouble("SEExtension", "Extension", 0);
                // Enum choices such as justification, layout rule and direction are stored as
                // their integer values in double rule parameters.
                parameters.AddRuleParameterDouble("Justification", "Justification", (int)Justification.Equally);
                parameters.AddRuleParameterDouble("LayoutRule", "Layout", (int)RulesConfiguration.LayoutRule.Single_Row);
                // A single row with a count of 1 means one radiator per window.
                parameters.AddRuleParameterDouble("LayoutRuleValue", "Count", 1);
                parameters.AddRuleParameterDouble("LayoutDirection", "Direction", (int)RulesConfiguration.LayoutDirection.SameWay);
                Directory.CreateDirectory(Library);
                new RulesConfiguration
                {
                    Items =
                    {
                        new RulesConfiguration.RulesConfigurationItem
                        {
                            // The rule applies to window hosts, so only elements of that category
                            // pick it up when the panel is opened for windows.
                            Name = "Under windows", HostCategoryId = (int)BuiltInCategory.OST_Windows, Rule = ElementInserRulesType.UnderWindowFurthest,
                            InsertFamilyType = RulesConfiguration.HostType.Point, ParameterSet = parameters
                        }
                    }
                }.Save(Library);
            }

            /// <summary>
            /// The insert panel on its form, set up for the windows as the caller hands them in.
            /// </summary>
            public InsertElementsControl OpenPanel(IEnumerable<FamilyInstance> windows, out DataGridView elements)
            {
                // The grid is bound to a table with an integer Id column and the element object
                // itself in ElementObject; the panel reads its hosts from this grid.
                var table = new DataTable();
                table.Columns.Add("Id", typeof(int));
                table.Columns.Add("ElementObject", typeof(object));
                foreach (FamilyInstance window in windows) table.Rows.Add(window.Id.IntegerValue, window);
                elements = new DataGridView { DataSource = table };
                var panel = new InsertElementsControl();
                var form = new Form();
                form.Controls.Add(panel);
                // The panel and the grid are placed on the same form before Init is called.
                form.Controls.Add(elements);
                // Init receives the Windows category as the host category and the temp library
                // folder, so the panel works from the rule saved in the constructor.
                panel.Init(UiApp, Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Windows), elements, Library);
                return panel;
            }
        }

        private static TreeNode ExpandToType(InsertElementsControl panel, string category)
        {
            // Single throws if no top-level node, or more than one, has the category's text, which
            // fails the test early.
            TreeNode node = panel.tvComponents.Nodes.Cast<TreeNode>().Single(n => n.Text == category);
            while (true)
            {
                // BeforeExpand fills the node's children. The loop keeps taking the first child
                // until a node comes back with none, and that leaf is treated as the family type
                // to select.
                panel.Controler.BeforeExpand(ref node);
                if (node.Nodes.Count == 0) return node;
                node = node.Nodes[0];
            }
        }

        [Fact]
        public void RadiatorsArePlacedUnderEachWindowIntoTheRoomWithTheWindowsParameters()
        {
            var model = new Model();
            // Only the two walled windows are handed in, at x = 10 and x = 15.
            InsertElementsControl panel = model.OpenPanel(model.Windows.Take(2), out DataGridView elements);
            Assert.Contains("Mechanical Equipment", panel.tvComponents.Nodes.Cast<TreeNode>().Select(n => n.Text));

            // Selects the radiator type found under Mechanical Equipment, and Add1 puts it into
            // the selected-components grid along with its rule parameters.
            panel.Controler.AfterSelect(ExpandToType(panel, "Mechanical Equipment"));
            panel.Controler.Add1();
            var parameters = (RuleParameterSet)panel.dataGridViewSelectedComponents.Rows[0].Cells["RuleParametersObject"].Value;
            // The row's parameters come from the saved rule, so Elevation reads back as the 0.2
            // written into the library.
            Assert.Equal(0.2, parameters.GetValueDouble("Elevation"));

            string shown = CaptureConsole(() => panel.Controler.Insert2Model(ref elements));

            List<FamilyInstance> radiators = new FilteredElementCollector(model.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(i => i.Symbol?.Id == model.Radiator.Id).OrderBy(i => ((LocationPoint)i.Location).Point.X).ToList();
            Assert.Equal(2, radiators.Count);
            Assert.Equal("2", panel.lbInsertedElements.Text);
            XYZ first = ((LocationPoint)radiators[0].Location).Point;
            // The first radiator keeps the window's x = 10. It sits 0.1 m into the room from the
            // inner face at y = 0, which is about 0.328 ft. It sits 0.2 m above the floor, which
            // is about 0.656 ft.
            Assert.True(first.IsAlmostEqualTo(new XYZ(10, 0.1 / 0.3048, 0.2 / 0.3048)), first.ToString());
            // After sorting by x, the zones read "Zone 10" then "Zone 15", so each radiator has
            // copied the value from the window it was placed under.
            Assert.Equal(new[] { "Zone 10", "Zone 15" }, radiators.Select(r => r.LookupParameter("Heating Zone").AsString()).ToArray());
            // The document being unmodifiable shows the insert transaction was closed. The
            // selected-components grid is also expected to be emptied after inserting.
            Assert.False(model.Doc.IsModifiable);
            Assert.Equal(0, panel.dataGridViewSelectedComponents.Rows.Count);
        }

        [Fact]
        public void PipesAreSplitByUnionsAtTheLayoutSpacing()
        {
            var model = new Model();
            Pipe pipe;
            FamilySymbol union;
            using (var t = new Transaction(model.Doc, "pipe"))
            {
                t.Start();
                // The pipe runs 20 ft along x at y = 5 and z = 9.
                pipe = model.Doc.AddElement(new Pipe { Location = new LocationCurve(Line.CreateBound(new XYZ(0, 5, 9), new XYZ(20, 5, 9))) });
                var family = model.Doc.AddElement(new Family());
                union = model.Doc.AddElement(new FamilySymbol { FamilyId = family.Id });
                union.SetCategoryInternal(BuiltInCategory.OST_PipeFitting);
                union.SetNameInternal("Union");
                t.Commit();
            }
            var parameters = new RuleParameterSet();
            parameters.AddRuleParameterDouble("LayoutRule", "Layout", (int)RulesConfiguration.LayoutRule.FixedDistance);
            // The spacing is 6 ft given in metres (6 × 0.3048), the same unit as the other rule
            // values.
            parameters.AddRuleParameterDouble("LayoutRuleValue", "Spacing", 6 * 0.3048);
            // With centre justification, three 6 ft gaps cover 18 ft of the 20 ft pipe, leaving 1
            // ft at each end. Unions are therefore expected at x = 1, 7, 13 and 19.
            parameters.AddRuleParameterDouble("Justification", "Justification", (int)Justification.Center);
            new RulesConfiguration
            {
                // LineAtBothSides on pipe hosts places unions along the line instead of under a
                // window.
                Items = { new RulesConfiguration.RulesConfigurationItem { Name = "Unions", HostCategoryId = (int)BuiltInCategory.OST_PipeCurves, Rule = ElementInserRulesType.LineAtBothSides, InsertFamilyType = RulesConfiguration.HostType.Point, ParameterSet = parameters } }
            }.Save(model.Library);
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("ElementObject", typeof(object));
            table.Rows.Add(pipe.Id.IntegerValue, pipe);
            var elements = new DataGridView { DataSource = table };
            var panel = new InsertElementsControl();
            // The form holds the panel and the grid together for Init; the form itself is not
            // kept.
            new Form { Controls = { panel, elements } };
            panel.Init(model.UiApp, model.Doc.Settings.Categories.get_Item(BuiltInCategory.OST_PipeCurves), elements, model.Library);
            panel.Controler.AfterSelect(ExpandToType(panel, "Pipe Fitting"));
            panel.Controler.Add1();

            CaptureConsole(() => panel.Controler.Insert2Model(ref elements));

            List<FamilyInstance> unions = new FilteredElementCollector(model.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(i => i.Symbol?.Id == union.Id).ToList();
            Assert.Equal(new[] { 1.0, 7.0, 13.0, 19.0 }, unions.Select(u => Math.Round(((LocationPoint)u.Location).Point.X, 6)).OrderBy(x => x).ToArray());
            // Four unions split the single pipe into five segments.
            Assert.Equal(5, new FilteredElementCollector(model.Doc).OfClass(typeof(Pipe)).GetElementCount());
            // Each union must be joined on both of its connectors, one to each pipe segment on
            // either side.
            Assert.All(unions, u => Assert.Equal(2, u.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Count(c => c.IsConnected)));
        }

        [Fact]
        public void WindowsWithoutAWallGetNothingAndTheRestIsStillPlaced()
        {
            var model = new Model();
            // Skip(1) hands in the walled window at x = 15 and the window with no wall at x = 5.
            InsertElementsControl panel = model.OpenPanel(model.Windows.Skip(1), out DataGridView elements);
            panel.Controler.AfterSelect(ExpandToType(panel, "Mechanical Equipment"));
            panel.Controler.Add1();

            CaptureConsole(() => panel.Controler.Insert2Model(ref elements));

            // Only the walled window gets a radiator, so the count is 1 rather than 2, and the
            // missing wall does not stop the other placement.
            Assert.Equal("1", panel.lbInsertedElements.Text);
        }

        [Fact]
        public void InsertingWithNoComponentTellsTheUserAndLeavesNoTransactionOpen()
        {
            var model = new Model();
            // No component is selected or added before inserting.
            InsertElementsControl panel = model.OpenPanel(model.Windows.Take(1), out DataGridView elements);

            var said = new List<string>();
            // Dialog texts shown during the insert are collected into said, so the
            // missing-selection message can be checked.
            CaptureConsole(() => AnswerDialogs(() => panel.Controler.Insert2Model(ref elements), Note(said)));

            Assert.Contains(said, s => s.Contains("messageNoElementsSelected"));
            // Even on this early exit, no transaction is left open.
            Assert.False(model.Doc.IsModifiable);
        }

        [Fact]
        public void FamiliesWithNoRuleForTheHostsAreNotAdded()
        {
            var model = new Model();
            InsertElementsControl panel = model.OpenPanel(model.Windows.Take(1), out DataGridView elements);
            // A window type is selected. The rule library has no rule that lets it be added for
            // the window hosts, so Add1 should refuse it.
            panel.Controler.AfterSelect(ExpandToType(panel, "Windows"));

            var said = new List<string>();
            CaptureConsole(() => AnswerDialogs(panel.Controler.Add1, Note(said)));

            // The selected-components grid stays empty, and the collected dialog text carries the
            // no-rules message key.
            Assert.Equal(0, panel.dataGridViewSelectedComponents.Rows.Count);
            Assert.Contains(said, s => s.Contains("labeNoRules"));
        }
    }
}
