/*
 * Drives the legend commands end to end against the in-memory Revit model. Each test builds a
 * project, sets the user's current selection and queues the element picks the command will ask
 * for. It then runs the command while scripted handlers answer each form in the order it is
 * expected to open. The licence test starts the command class directly. The other tests give the
 * core an action name and call StartWithProtection. The assertions read the legend back by
 * position, using its components top to bottom and its tag texts row by row, so row order, counts
 * and names are checked without any UI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Revit.DynamicLegend;
using BrinoNo.Revit.DynamicLegend.Commands;
using BrinoNo.Revit.Extentions.Common.Forms;
using Xunit;
using static BrinoNo.Tests.TestUser;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Tests
{
    public class DynamicLegendTests
    {
        /// <summary>
        /// Every test starts here: the document is handed to a new Application through Activate
        /// before being wrapped, so commands started with the returned UIApplication act on this
        /// document, which the assertions then inspect.
        /// </summary>
        private static UIApplication OpenProject(out Document document)
        {
            document = new Document("Legend project");
            var application = new Application();
            application.Activate(document);
            return new UIApplication(application);
        }

        /// <summary>
        /// Family names are sorted with the default string comparison so the assertions can compare
        /// against a fixed array whatever the load order. A document with no families gives an
        /// empty array.
        /// </summary>
        private static string[] LoadedFamilies(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(Family)).Select(f => f.Name).OrderBy(n => n).ToArray();

        [Fact]
        public void LicenceRefusesTheLegendCommandsAndTellsTheUser()
        {
            UIApplication uiApp = OpenProject(out Document document);
            // Result is preset to Succeeded so that the NotEqual check fails if Start never ran
            // and assigned a result.
            Result result = Result.Succeeded;
            var said = new List<string>();
            // A single Note handler is given, and Assert.Single below also proves that no second
            // message appeared.
            AnswerDialogs(() => result = new CommandLoadExampleTags().Start(uiApp), Note(said));

            Assert.NotEqual(Result.Succeeded, result);
            Assert.Contains("licence", Assert.Single(said));
            // A refused command must leave the document without any loaded family.
            Assert.Empty(LoadedFamilies(document));
        }

        [Fact]
        public void ExampleTagsAreLoadedFromTheLibraryOnce()
        {
            UIApplication uiApp = OpenProject(out Document document);
            // The core is given an action name rather than a command object; after
            // StartWithProtection its outcome is read from Result.
            var core = new BrinoNo.Revit.DynamicLegend.Core.Core { uiApp = uiApp, action = "LoadExampleTags" };

            var said = new List<string>();
            // Both dialogs are answered by recording their text; at least one of them must report
            // that a family was loaded from the library.
            AnswerDialogs(core.StartWithProtection, Note(said), Note(said));

            Assert.Equal(Result.Succeeded, core.Result);
            // Two families are loaded. Only the parameter text family contributes an
            // AnnotationSymbolType, which is why Single finds exactly one tag type.
            Assert.Equal(new[] { "M_SM_Legend Component Dimension", "M_SM_Legend Parameter Text" }, LoadedFamilies(document));
            FamilySymbol tag = new FilteredElementCollector(document).OfClass(typeof(AnnotationSymbolType)).Cast<FamilySymbol>().Single();
            Assert.Equal("M_SM_Legend Parameter Text", tag.FamilyName);
            Assert.Contains(said, s => s.Contains("was loaded from"));
            // IsModifiable is false only when no transaction is left open by the command.
            Assert.False(document.IsModifiable);

            // A second run of the same action must leave the family count at two and must not
            // report a failed load, so families that are already present do not break the command.
            said.Clear();
            AnswerDialogs(core.StartWithProtection, Note(said), Note(said));
            Assert.Equal(2, LoadedFamilies(document).Length);
            Assert.DoesNotContain(said, s => s.Contains("could not be loaded"));
        }

        /// <summary>
        /// A project with two wall types (one wall each), a door type and door, and a legend view
        /// holding the start block (a legend component of the first wall type and a legend tag) and
        /// the two detail lines the user picks for the columns and the rows.
        /// </summary>
        private sealed class LegendModel
        {
            public UIApplication UiApp;
            public Document Document;
            public View Legend;
            public WallType[] WallTypes;
            public Element Component, Tag;
            public DetailLine ColumnsLine, RowsLine;

            /// <summary>
            /// The whole model is built in one transaction that is committed before any command
            /// runs, so commands start from a document with no open transaction.
            /// </summary>
            public LegendModel()
            {
                UiApp = OpenProject(out Document);
                using (var t = new Transaction(Document, "Model"))
                {
                    t.Start();
                    Level level = Document.AddElement(new Level());
                    level.SetNameInternal("Level 1");
                    WallTypes = new[] { AddWallType("Generic - 200mm"), AddWallType("Exterior - Brick") };
                    // The first type gets one wall and the second type gets two. This is where the
                    // counts 1 and 2 in the wall legend assertions come from.
                    AddWall(WallTypes[0], level, 0);
                    AddWall(WallTypes[1], level, 10);
                    AddWall(WallTypes[1], level, 20);
                    // The door family, its type 0915 x 2134mm and one door instance give the
                    // preselect tests an existing door type that already has one instance.
                    var doorFamily = Document.AddElement(new Family());
                    doorFamily.SetNameInternal("Single-Flush");
                    doorFamily.SetCategoryInternal(BuiltInCategory.OST_Doors);
                    var doorType = Document.AddElement(new FamilySymbol { FamilyId = doorFamily.Id });
                    doorType.SetNameInternal("0915 x 2134mm");
                    doorType.SetCategoryInternal(BuiltInCategory.OST_Doors);
                    var door = Document.AddElement(new FamilyInstance());
                    door.SetCategoryInternal(BuiltInCategory.OST_Doors);
                    door.SetTypeIdInternal(doorType.Id);

                    Legend = Document.AddElement(new View { ViewType = ViewType.Legend });
                    Legend.SetNameInternal("Wall legend");
                    Document.ActiveView = Legend;
                    // The tag family file is taken from a Library/Metric folder next to the
                    // assembly that defines Legend, so that file must be present in the test
                    // output. The first symbol of the loaded family becomes the tag type.
                    Document.LoadFamily(Path.Combine(Path.GetDirectoryName(typeof(Legend).Assembly.Location), "Library", "Metric", "M_SM_Legend Parameter Text.rfa"), out Family tagFamily);
                    var tagType = (FamilySymbol)Document.GetElement(tagFamily.GetFamilySymbolIds().First());

                    // The start block component references the first wall type through
                    // LEGEND_COMPONENT. ComponentTypes later reads that parameter back to name
                    // each row.
                    Component = Document.AddElement(new LegendComponent { OwnerViewId = Legend.Id });
                    Component.Location = new LocationPoint(new XYZ(1.5, 0, 0));
                    Component.AddParameter(BuiltInParameter.LEGEND_COMPONENT, "Component", StorageType.ElementId, WallTypes[0].Id);
                    Component.AddParameter(BuiltInParameter.LEGEND_COMPONENT_VIEW, "View", StorageType.Integer, -8);
                    Component.AddParameter(BuiltInParameter.LEGEND_COMPONENT_LENGTH, "Host Length", StorageType.Double, 3d);
                    // The tag is placed at x 4 on the same y 0 as the component at x 1.5, so both
                    // lie on the block's row.
                    Tag = Document.Create.NewFamilyInstance(new XYZ(4, 0, 0), tagType, Legend);
                    // The columns line runs horizontally at y 2 from x 3.5 to 5.5, above the tag.
                    // The rows line runs vertically at x -1 from y 0 down to -1.5, left of the
                    // block.
                    ColumnsLine = (DetailLine)Document.Create.NewDetailCurve(Legend, Line.CreateBound(new XYZ(3.5, 2, 0), new XYZ(5.5, 2, 0)));
                    RowsLine = (DetailLine)Document.Create.NewDetailCurve(Legend, Line.CreateBound(new XYZ(-1, 0, 0), new XYZ(-1, -1.5, 0)));
                    t.Commit();
                }
            }

            public WallType AddWallType(string name)
            {
                WallType type = Document.AddElement(new WallType());
                type.SetNameInternal(name);
                return type;
            }

            public void AddWall(WallType type, Level level, double y)
            {
                var wall = Document.AddElement(new Wall());
                wall.SetTypeIdInternal(type.Id);
                wall.LevelId = level?.Id ?? ElementId.InvalidElementId;
                wall.Location = new LocationCurve(Line.CreateBound(new XYZ(0, y, 0), new XYZ(20, y, 0)));
            }

            /// <summary>
            /// The new type shares the family of like, so it shows up as another type of the same
            /// door family, for example Single-Flush.
            /// </summary>
            public FamilySymbol AddDoorType(FamilySymbol like, string name)
            {
                var type = Document.AddElement(new FamilySymbol { FamilyId = like.FamilyId });
                type.SetNameInternal(name);
                type.SetCategoryInternal(BuiltInCategory.OST_Doors);
                return type;
            }

            public void AddDoor(FamilySymbol type)
            {
                var door = Document.AddElement(new FamilyInstance());
                door.SetCategoryInternal(BuiltInCategory.OST_Doors);
                door.SetTypeIdInternal(type.Id);
            }

            /// <summary>
            /// Collects the ids of every non-type element owned by the legend view except curve
            /// elements, which leaves out the two detail lines. It is evaluated when the rows
            /// handler runs, so it reflects the view at that moment.
            /// </summary>
            public ElementId[] Block() =>
                new FilteredElementCollector(Document, Legend.Id).WhereElementIsNotElementType().Where(e => !(e is CurveElement)).Select(e => e.Id).ToArray();

            /// <summary>
            /// Reads the Text parameter of every annotation symbol in the legend, top row first
            /// (descending Y) and left to right within a row, so the list reads like the table.
            /// Empty cells come back as empty strings, which the tests filter out.
            /// </summary>
            public List<string> TagTexts() =>
                new FilteredElementCollector(Document, Legend.Id).OfClass(typeof(FamilyInstance)).OfType<AnnotationSymbol>()
                    .OrderBy(a => -((LocationPoint)a.Location).Point.Y).ThenBy(a => ((LocationPoint)a.Location).Point.X)
                    .Select(a => a.LookupParameter("Text").AsString()).ToList();

            /// <summary>
            /// Names the element shown by each legend component, ordered top to bottom by Y, giving
            /// one name per legend row.
            /// </summary>
            public List<string> ComponentTypes() =>
                new FilteredElementCollector(Document, Legend.Id).OfCategory(BuiltInCategory.OST_LegendComponents)
                    .OrderBy(c => -((LocationPoint)c.Location).Point.Y)
                    .Select(c => Document.GetElement(c.get_Parameter(BuiltInParameter.LEGEND_COMPONENT).AsElementId()).Name).ToList();
        }

        /// <summary>
        /// Calls the named instance method of the form, public or not, by reflection with no
        /// arguments, as if its button had been clicked. If no method has that name, GetMethod
        /// returns null and the call throws.
        /// </summary>
        private static void Press(Form form, string method) =>
            form.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(form, null);

        /// <summary>
        /// DialogResult is set to OK before closing, so the code that showed the form sees a
        /// confirmed dialog.
        /// </summary>
        private static void Ok(Form form) { form.DialogResult = DialogResult.OK; form.Close(); }

        [Fact]
        public void LegendGetsOneRowPerTypeAndTheUpdateAddsTheNewType()
        {
            var model = new LegendModel();
            var create = new BrinoNo.Revit.DynamicLegend.Core.Core { uiApp = model.UiApp, action = "LegendNew" };
            // The current selection is the start block: the component and its tag.
            new UIDocument(model.Document).Selection.SetElementIds(new[] { model.Component.Id, model.Tag.Id });
            // Picks is reached through the type, so it is shared state. It is cleared before the
            // columns line and the tag are queued for the first picks, so leftovers from another
            // test cannot be consumed.
            Selection.Picks.Clear();
            Selection.Picks.Enqueue(new[] { model.ColumnsLine.Id });
            Selection.Picks.Enqueue(new[] { model.Tag.Id });

            List<string> dialogs = null;
            // The three CreateLegendForm showings are answered in turn: pick columns; queue the
            // rows line and the block, then pick rows; and confirm with OK. The rows picks are
            // queued only inside the second handler.
            CaptureConsole(() => dialogs = AnswerDialogs(create.StartWithProtection,
                f => Press(f, "ButtonPickColumns_Click"),
                f =>
                {
                    Selection.Picks.Enqueue(new[] { model.RowsLine.Id });
                    Selection.Picks.Enqueue(model.Block());
                    Press(f, "ButtonPickRows_Click");
                },
                Ok));

            Assert.Equal(Result.Succeeded, create.Result);
            Assert.Equal(new[] { "CreateLegendForm", "CreateLegendForm", "CreateLegendForm" }, dialogs);
            // One component per wall type, with Exterior - Brick on top and Generic - 200mm below
            // it.
            Assert.Equal(new[] { "Exterior - Brick", "Generic - 200mm" }, model.ComponentTypes());
            List<string> texts = model.TagTexts();
            // There are eight tags, two of them empty. Each row's non-empty texts are the
            // category, the type name and the wall count: 2 for Exterior - Brick and 1 for Generic
            // - 200mm.
            Assert.Equal(8, texts.Count);
            Assert.Equal(new[] { "Walls", "Exterior - Brick", "2", "Walls", "Generic - 200mm", "1" }, texts.Where(t => t != "").ToArray());
            // The legend's definition is stored on the view as text in the DL_Legend parameter and
            // must contain a DynamicLegend element.
            Assert.Contains("<DynamicLegend", model.Legend.LookupParameter("DL_Legend").AsString());

            using (var t = new Transaction(model.Document, "New type"))
            {
                t.Start();
                // A third type is added with a single wall that has no level; the update must
                // still list it with a count of 1.
                WallType added = model.AddWallType("Concrete - 300mm");
                model.AddWall(added, null, 30);
                t.Commit();
            }
            var update = new BrinoNo.Revit.DynamicLegend.Core.Core { uiApp = model.UiApp, action = "LegendUpdate" };
            // The update shows only FormShowData. Ticking the Select cell of every row before OK
            // accepts all the offered changes.
            CaptureConsole(() => dialogs = AnswerDialogs(update.StartWithProtection, f =>
            {
                foreach (DataGridViewRow row in ((FormShowData)f).dataGrid.Rows) row.Cells["Select"].Value = true;
                Ok(f);
            }));

            Assert.Equal(new[] { "FormShowData" }, dialogs);
            // Concrete - 300mm appears above the existing rows, and the existing rows keep their
            // counts of 2 and 1.
            Assert.Equal(new[] { "Concrete - 300mm", "Exterior - Brick", "Generic - 200mm" }, model.ComponentTypes());
            Assert.Equal(new[] { "Walls", "Concrete - 300mm", "1", "Walls", "Exterior - Brick", "2", "Walls", "Generic - 200mm", "1" }, model.TagTexts().Where(t => t != "").ToArray());
        }

        [Fact]
        public void PreselectedTypesLegendGetsRowsOnlyForTheChosenTypes()
        {
            var model = new LegendModel();
            using (var t = new Transaction(model.Document, "Door types"))
            {
                t.Start();
                // The only door type so far is the one from LegendModel. Two more types of the
                // same family are added, with one and two doors.
                FamilySymbol single = new FilteredElementCollector(model.Document).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_Doors).Cast<FamilySymbol>().Single();
                FamilySymbol narrow = model.AddDoorType(single, "0762 x 2032mm"), wide = model.AddDoorType(single, "1830 x 2134mm");
                model.AddDoor(narrow);
                model.AddDoor(wide);
                model.AddDoor(wide);
                // Pointing the start component at the door type makes this legend a door legend
                // instead of a wall legend.
                model.Component.get_Parameter(BuiltInParameter.LEGEND_COMPONENT).Set(single.Id);
                t.Commit();
            }
            var run = new BrinoNo.Revit.DynamicLegend.Core.Core { uiApp = model.UiApp, action = "LegendNewPreselect" };
            new UIDocument(model.Document).Selection.SetElementIds(new[] { model.Component.Id, model.Tag.Id });
            Selection.Picks.Clear();
            Selection.Picks.Enqueue(new[] { model.ColumnsLine.Id });
            Selection.Picks.Enqueue(new[] { model.Tag.Id });

            List<string> dialogs = null;
            CaptureConsole(() => dialogs = AnswerDialogs(run.StartWithProtection,
                f =>
                {
                    DataGridView grid = ((FormShowData)f).dataGrid;
                    grid.ClearSelection();
                    // Here the choice is made by selecting grid rows, not by ticking a Select cell
                    // as in the update test. Every type except 0762 x 2032mm is selected, so that
                    // type must get no row.
                    foreach (DataGridViewRow row in grid.Rows) row.Selected = row.Cells["FamilyType"].Value.ToString() != "0762 x 2032mm";
                    Ok(f);
                },
                f => Press(f, "ButtonPickColumns_Click"),
                f =>
                {
                    Selection.Picks.Enqueue(new[] { model.RowsLine.Id });
                    Selection.Picks.Enqueue(model.Block());
                    Press(f, "ButtonPickRows_Click");
                },
                Ok));

            Assert.Equal(Result.Succeeded, run.Result);
            // The preselection form opens before the three legend forms.
            Assert.Equal(new[] { "FormShowData", "CreateLegendForm", "CreateLegendForm", "CreateLegendForm" }, dialogs);
            Assert.Equal(new[] { "0915 x 2134mm", "1830 x 2134mm" }, model.ComponentTypes());
            // Door rows carry the family name before the type name, and 1830 x 2134mm counts its
            // two doors.
            Assert.Equal(new[] { "Doors", "Single-Flush", "0915 x 2134mm", "1", "Doors", "Single-Flush", "1830 x 2134mm", "2" }, model.TagTexts().Where(t => t != "").ToArray());
        }

        [Fact]
        public void PreselectionOffersSameNamedTypesOfEveryFamily()
        {
            var model = new LegendModel();
            using (var t = new Transaction(model.Document, "Door types"))
            {
                t.Start();
                FamilySymbol single = new FilteredElementCollector(model.Document).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_Doors).Cast<FamilySymbol>().Single();
                // A second door family gets a type with the same name as the existing one, so the
                // two types differ only by family.
                var doubleFamily = model.Document.AddElement(new Family());
                doubleFamily.SetNameInternal("Double-Flush");
                doubleFamily.SetCategoryInternal(BuiltInCategory.OST_Doors);
                var doubleType = model.Document.AddElement(new FamilySymbol { FamilyId = doubleFamily.Id });
                doubleType.SetNameInternal("0915 x 2134mm");
                doubleType.SetCategoryInternal(BuiltInCategory.OST_Doors);
                model.AddDoor(doubleType);
                model.Component.get_Parameter(BuiltInParameter.LEGEND_COMPONENT).Set(single.Id);
                t.Commit();
            }
            var run = new BrinoNo.Revit.DynamicLegend.Core.Core { uiApp = model.UiApp, action = "LegendNewPreselect" };
            new UIDocument(model.Document).Selection.SetElementIds(new[] { model.Component.Id, model.Tag.Id });
            Selection.Picks.Clear();
            Selection.Picks.Enqueue(new[] { model.ColumnsLine.Id });
            Selection.Picks.Enqueue(new[] { model.Tag.Id });

            var offered = new List<string>();
            CaptureConsole(() => AnswerDialogs(run.StartWithProtection,
                f =>
                {
                    foreach (DataGridViewRow row in ((FormShowData)f).dataGrid.Rows)
                    {
                        offered.Add(row.Cells["FamilyType"].Value.ToString());
                        row.Selected = true;
                    }
                    Ok(f);
                },
                f => Press(f, "ButtonPickColumns_Click"),
                f =>
                {
                    Selection.Picks.Enqueue(new[] { model.RowsLine.Id });
                    Selection.Picks.Enqueue(model.Block());
                    Press(f, "ButtonPickRows_Click");
                },
                Ok));

            Assert.Equal(Result.Succeeded, run.Result);
            // Both same-named types are offered, one per family, rather than being merged into one
            // entry by name.
            Assert.Equal(new[] { "0915 x 2134mm", "0915 x 2134mm" }, offered);
            // Each family gets its own row with a count of 1, and the two rows are told apart by
            // the family name.
            Assert.Equal(new[] { "Doors", "Double-Flush", "0915 x 2134mm", "1", "Doors", "Single-Flush", "0915 x 2134mm", "1" }, model.TagTexts().Where(t => t != "").ToArray());
        }
    }
}
