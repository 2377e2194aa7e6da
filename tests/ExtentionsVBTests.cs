using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.VB;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;
using ElementFilter = BrinoNo.Revit.Extentions.VB.ElementFilter;

namespace BrinoNo.Tests
{
    public class ExtentionsVBTests
    {
        /// <summary>
        /// Levels at 0, 10, 20 and 30, a 3D view open with its section box from -50 to 50, and two
        /// walls on each of the levels at 10 and 20.
        /// </summary>
        private sealed class Model
        {
            public Document Doc = new Document();
            public UIDocument UiDoc;
            public View3D View;
            public List<Wall> Walls = new List<Wall>();

            public Model()
            {
                var app = new Application();
                app.Activate(Doc);
                UiDoc = new UIDocument(Doc);
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    Level[] levels = new[] { 0, 10, 20, 30 }.Select(z => Level.Create(Doc, z)).ToArray();
                    View = Doc.AddElement(new View3D());
                    View.SetSectionBox(new BoundingBoxXYZ { Min = new XYZ(-50, -50, -50), Max = new XYZ(50, 50, 50) });
                    // The levels alternate as 10, 20, 10, 20, so Walls[0] and Walls[2] sit at 10
                    // and Walls[1] and Walls[3] at 20.
                    foreach (Level level in new[] { levels[1], levels[2], levels[1], levels[2] })
                    {
                        // Each wall runs 10 units along X from the origin. It gets no type, so its
                        // WallType is null and its Width is 0.
                        var wall = Doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))), LevelId = level.Id });
                        wall.SetNameInternal("Wall " + Walls.Count);
                        Walls.Add(wall);
                    }
                    Walls[0].SetCategoryInternal(BuiltInCategory.OST_GenericModel);
                    Walls[1].SetCategoryInternal(BuiltInCategory.OST_GenericModel);
                    t.Commit();
                }
                // The 3D view becomes the active view, the one the section-box code works on.
                Doc.ActiveView = View;
            }
        }

        [Fact]
        public void SectionBoxIsClippedBetweenTheLevelsOfTheElementsAndResetRestoresIt()
        {
            var model = new Model();

            // With no filter and all four walls, the chosen levels are 10 and 20. The expected box
            // runs from 8 (2 below level 10) to 28 (2 below level 30, the level above 20), and X
            // and Y keep their -50 to 50.
            DynamicSectionBox.BoxLevelsWithSelectedElements(model.UiDoc, null, model.Walls.Select(w => new ElementInfo(w)));

            BoundingBoxXYZ box = model.View.GetSectionBox();
            Assert.True(box.Enabled);
            Assert.True(box.Min.IsAlmostEqualTo(new XYZ(-50, -50, 8)) && box.Max.IsAlmostEqualTo(new XYZ(50, 50, 28)), box.Min + " " + box.Max);
            // The document is not modifiable afterwards, so the call has opened and closed its own
            // transaction.
            Assert.False(model.Doc.IsModifiable);

            using (var t = new Transaction(model.Doc, "reset"))
            {
                t.Start();
                DynamicSectionBox.ResetSectionBox(model.UiDoc);
                t.Commit();
            }
            // After the reset the bottom is back at -50, the value the Model set.
            Assert.Equal(-50, model.View.GetSectionBox().Min.Z);
        }

        [Fact]
        public void SectionBoxTakesOnlyTheLevelsOfElementsThatPassTheFilter()
        {
            var model = new Model();
            // Walls[0] is Generic Model by now, so the filter matches it and only it is passed in,
            // at level 10: the expected box runs from 8 to 18, 2 below levels 10 and 20.
            var filter = new ElementFilterInfo { Category = model.Walls[0].Category.Name };

            DynamicSectionBox.BoxLevelsWithSelectedElements(model.UiDoc, filter, model.Walls.Take(1).Select(w => new ElementInfo(w)));

            BoundingBoxXYZ box = model.View.GetSectionBox();
            Assert.Equal(8, box.Min.Z, 6);
            Assert.Equal(18, box.Max.Z, 6);
            using (var t = new Transaction(model.Doc, "reset"))
            {
                t.Start();
                DynamicSectionBox.ResetSectionBox(model.UiDoc);
                t.Commit();
            }
        }

        [Fact]
        public void ElementsAreGroupedIntoATreeByTheCheckedFieldsInTheirOrder()
        {
            var model = new Model();
            var control = new ElementFilterControl();
            int changes = 0;
            control.SelectionChanged += (s, e) => changes++;

            // Level then Category is the order selected by default.
            Assert.Equal(new[] { "Level", "Category" }, control.SelectedFilter);

            // Changing the order must raise SelectionChanged at least once.
            control.SetSelectedLevels(new[] { "Category", "Level" });
            Assert.True(changes > 0);
            var root = new TreeNode("root");
            ElementFilter.FormFilterTree(root, ElementFilter.FormFilterList(control.SelectedFilter),
                model.Walls.Select(w => new ElementInfo(w)), null);

            Assert.Equal(new[] { "Generic Model", "Walls" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(n => n).ToArray());
            TreeNode walls = root.Nodes["Walls"];
            // The Walls node holds one child for each level its two walls are on, in this order.
            Assert.Equal(new[] { "Level 2", "Level 3" }, walls.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
            var leafFilter = (ElementFilterInfo)walls.Nodes["Level 3"].Tag;
            // The leaf's filter joins Walls and the second level, so it picks only Walls[3].
            Assert.Equal(new[] { model.Walls[3] }, model.Walls.Where(w => ElementFilter.MatchElement(new ElementInfo(w), leafFilter)).ToArray());
        }

        [Fact]
        public void ATreeNodeOfAnEmptyFieldSelectsTheElementsItWasBuiltFrom()
        {
            var model = new Model();
            var root = new TreeNode("root");
            ElementFilter.FormFilterTree(root, ElementFilter.FormFilterList(new[] { "Category", "Family" }),
                model.Walls.Select(w => new ElementInfo(w)), null);

            // The walls have no type, so their family name is empty.
            var emptyFamily = (ElementFilterInfo)root.Nodes["Walls"].Nodes[ElementFilter.emptyDataString].Tag;
            // The empty-family node sits under Walls, so its filter picks only the two walls of
            // that category.
            Assert.Equal(new[] { model.Walls[2], model.Walls[3] }, model.Walls.Where(w => ElementFilter.MatchElement(new ElementInfo(w), emptyFamily)).ToArray());
        }

        [Fact]
        public void SectionBoxForElementsWithoutChosenLevelsSpansFromTheLowestLevelOfTheModel()
        {
            var model = new Model();
            using (var t = new Transaction(model.Doc, "basement"))
            {
                t.Start();
                // A level at -10 now lies below every other level.
                Level.Create(model.Doc, -10);
                t.Commit();
            }

            // No wall is a door, so the filter passes none. The test expects the bottom at -12, 2
            // below the new lowest level, and the top at 128.
            DynamicSectionBox.BoxLevelsWithSelectedElements(model.UiDoc, new ElementFilterInfo { Category = "Doors" }, model.Walls.Select(w => new ElementInfo(w)));

            BoundingBoxXYZ box = model.View.GetSectionBox();
            Assert.Equal(-12, box.Min.Z, 6);
            Assert.Equal(128, box.Max.Z, 6);
            using (var t = new Transaction(model.Doc, "reset"))
            {
                t.Start();
                DynamicSectionBox.ResetSectionBox(model.UiDoc);
                t.Commit();
            }
        }
    }
}
