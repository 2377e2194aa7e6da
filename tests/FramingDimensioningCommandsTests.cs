/*
 * Runs each framing dimensioning command as the documentation panel does and checks the dimensions
 * and stored dimension groups left in the plan. The constructor builds the application around one
 * project, saves the two configurations with "Lengths" recorded as last used, and creates the
 * level, plan and beam type. Tests then add beams and walls through transactions, set the
 * selection or queue picks, and call Start. Dimensions are compared as rounded, sorted values, and
 * groups are read back from the plan's repository.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.BIDGUI.BIDTreeBuilder.Core;
using BrinoNo.Revit.Extentions.BIDGUI.ElementViewController;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Application;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using BrinoNo.Revit.FramingDimensioning.Plugin.Actions;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using Xunit;
using Selection = Autodesk.Revit.UI.Selection.Selection;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Tests
{
    /// <summary>
    /// A project with a level, a plan of it, a wall and beams (1 ft wide, 2 ft high) along X; the
    /// dimensioning configurations in a folder of their own: "All" first, and "Lengths" (along X
    /// only) chosen last. Each tool starts as the documentation panel starts it.
    /// </summary>
    public class FramingDimensioningCommandsTests : IDisposable
    {
        /// <summary>
        /// Unique for each test instance, so each test's configurations and app settings are kept
        /// apart.
        /// </summary>
        private readonly string _configurations = Path.Combine(Path.GetTempPath(), "BrinoNoTests-" + Guid.NewGuid().ToString("N"));
        private readonly Document _doc = new Document("Dimensions", "");
        private readonly UIApplication _uiApp;
        /// <summary>
        /// With vertical measuring off, only lengths along X are dimensioned; "All" keeps the
        /// default and also measures the 1 ft width.
        /// </summary>
        private readonly ElementMeasureRule _lengths = new ElementMeasureRule { Name = "Lengths", MeasureVertical = false };
        private readonly ElementMeasureRule _all = new ElementMeasureRule { Name = "All" };
        private Level _level;
        private View _plan;
        private FamilySymbol _beamType;

        public FramingDimensioningCommandsTests()
        {
            var application = new Autodesk.Revit.ApplicationServices.Application();
            application.Activate(_doc);
            _uiApp = new UIApplication(application);
            // The pick queue is static, so picks left over from another test are cleared before
            // this one queues its own.
            Selection.Picks.Clear();
            // Both configurations are saved under keys "1" and "2", and "Lengths" is then recorded
            // as the last used one, which the tools fall back on.
            var configurations = new ItemsProvider(_uiApp, _configurations, _configurations, true).Provide();
            configurations.Save("1", _all);
            configurations.Save("2", _lengths);
            new ConfigurationFileRepository<AppSettings>(_configurations).Save(new AppSettings { Name = "AppSettings", LastUsedConfigurationName = "Lengths" });
            // The lambda returns 0 only because Change needs a value.
            Change(() =>
            {
                _level = Level.Create(_doc, 0);
                _plan = _doc.AddElement(new ViewPlan { LevelId = _level.Id });
                _plan.SetNameInternal("Level 1");
                _beamType = TestUser.BeamType(_doc);
                return 0;
            });
            // Set after the transaction, once the plan exists; the tools' dimensions land in this
            // view, as the OwnerViewId checks show.
            _doc.ActiveView = _plan;
        }

        public void Dispose()
        {
            if (Directory.Exists(_configurations)) Directory.Delete(_configurations, true);
        }

        /// <summary>
        /// Runs the change inside a transaction through TestUser and returns the change's own
        /// result.
        /// </summary>
        private T Change<T>(Func<T> change) => TestUser.InTransaction(_doc, change);

        /// <summary>
        /// A beam along X from x = 0 to x = length, at the given y.
        /// </summary>
        private FamilyInstance AddBeam(double y, double length) => Change(() => TestUser.Beam(_doc, _level, _beamType, 0, y, length));

        /// <summary>
        /// Each wall gets a new type of width 1 and runs along X from 0 to length at the given y.
        /// </summary>
        private Wall AddWall(double y, double length) => Change(() =>
        {
            var type = _doc.AddElement(new WallType());
            type.AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", StorageType.Double, 1.0);
            var wall = _doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(0, y, 0), new XYZ(length, y, 0))), LevelId = _level.Id });
            wall.SetTypeIdInternal(type.Id);
            return wall;
        });

        /// <summary>
        /// A dimension drawn by hand over the element's two end faces.
        /// </summary>
        private Dimension DrawByHand(Element element) => Change(() =>
        {
            var references = new ReferenceArray();
            // Keeps the faces whose normal lies mostly along X, which are the two end faces of an
            // element lying along X, so the dimension's value is the element's length.
            foreach (PlanarFace face in element.get_Geometry(new Options()).OfType<Solid>().SelectMany(x => x.Faces.OfType<PlanarFace>()).Where(x => Math.Abs(x.FaceNormal.X) > 0.9))
                references.Append(face.Reference);
            return _doc.Create.NewDimension(_plan, Line.CreateBound(new XYZ(0, -20, 0), new XYZ(1, -20, 0)), references);
        });

        /// <summary>
        /// Selects the elements and starts the tool as the documentation panel does: the
        /// dimensioning tools are put together first, and the tool is made after.
        /// </summary>
        private Result Start(Func<Result> tool, params Element[] selected)
        {
            // The selection is set before the setup runs, so tools that work on the selection see
            // these elements.
            _uiApp.ActiveUIDocument.Selection.SetElementIds(selected.Select(x => x.Id).ToList());
            // Stays Failed if the tool never returns.
            Result result = Result.Failed;
            TestUser.CaptureConsole(() =>
            {
                SmartDimensionsCompositeRoot.InitSmartDimensions(_uiApp, _configurations);
                result = tool();
            });
            return result;
        }

        private List<Dimension> Dimensions() => new FilteredElementCollector(_doc).OfClass(typeof(Dimension)).Cast<Dimension>().ToList();

        /// <summary>
        /// Groups stored for the plan, each holding a configuration ID and the ids of its
        /// dimensions.
        /// </summary>
        private List<DimensionGroupEntity> Groups() => new DimensionGroupEntityRepositoryProvider(_uiApp, _plan).Provide().GetAll();

        /// <summary>
        /// Rounding to six places and sorting make creation order and float noise irrelevant:
        /// 9.9999999999 compares as 10.
        /// </summary>
        private static double[] Values(IEnumerable<Dimension> dimensions) => dimensions.Select(x => Math.Round(x.Value.Value, 6)).OrderBy(x => x).ToArray();

        [Fact]
        public void TheElementsInTheViewAreDimensionedOnceByTheConfigurationChosenLast()
        {
            AddBeam(0, 10);
            AddBeam(5, 6);
            AddWall(10, 8);

            // Run twice; the second run must succeed without adding a second set.
            Start(() => new SmartDimensionsAsyncMainViewVM(_configurations).DimensionElementsInView(_uiApp));
            Result again = Start(() => new SmartDimensionsAsyncMainViewVM(_configurations).DimensionElementsInView(_uiApp));

            Assert.Equal(Result.Succeeded, again);
            // Lengths only: the beams of 10 and 6 and the wall of 8, with no 1 ft widths, because
            // "Lengths" does not measure vertically.
            Assert.Equal(new[] { 6.0, 8.0, 10.0 }, Values(Dimensions()));
            Assert.All(Dimensions(), x => Assert.Equal(_plan.Id, x.OwnerViewId));
            // All the dimensions sit in a single group tagged with the "Lengths" configuration.
            var group = Assert.Single(Groups());
            Assert.Equal(_lengths.ID, group.ID);
            Assert.Equal(Dimensions().Select(x => x.Id.IntegerValue).OrderBy(x => x), group.DimensionIds.OrderBy(x => x));
        }

        [Fact]
        public void TheSelectedElementsAreDimensionedAndElementsDimensionedBeforeKeepTheirDimensions()
        {
            var first = AddBeam(0, 10);
            var second = AddBeam(5, 6);
            // The third beam is never selected or picked, so it stays without dimensions.
            AddBeam(10, 3);

            Start(() => new SmartDimensionsAsyncMainViewVM(_configurations).DimensionSelectedElements(_uiApp), first);
            // DimensionElement takes this queued pick of the second beam.
            Selection.Picks.Enqueue(new[] { second.Id });
            Result picked = Start(() => new DimensionElement(_configurations).Start(_uiApp));

            Assert.Equal(Result.Succeeded, picked);
            // The first beam's 10 survives the second command, and the third beam has no
            // dimension.
            Assert.Equal(new[] { 6.0, 10.0 }, Values(Dimensions()));
        }

        [Fact]
        public void WithNothingSelectedTheElementsPickedAreDimensionedAndNoneWhenThePickIsCancelled()
        {
            var beam = AddBeam(0, 10);

            // Nothing is selected and no pick is queued, so the pick is cancelled and nothing is
            // made, not even a group.
            Result cancelled = Start(() => new SmartDimensionsAsyncMainViewVM(_configurations).DimensionSelectedElements(_uiApp));
            Assert.Equal(Result.Cancelled, cancelled);
            Assert.Empty(Dimensions());
            Assert.Empty(Groups());

            Selection.Picks.Enqueue(new[] { beam.Id });
            Result picked = Start(() => new SmartDimensionsAsyncMainViewVM(_configurations).DimensionSelectedElements(_uiApp));
            Assert.Equal(Result.Succeeded, picked);
            Assert.Equal(new[] { 10.0 }, Values(Dimensions()));
        }

        [Fact]
        public void UpdatingRedrawsTheDimensionsOfTheChangedElementsByTheirConfigurationOrByTheOneChosenLast()
        {
            var beam = AddBeam(0, 10);
            Start(() => new SmartDimensionsAsyncMainViewVM(_configurations).DimensionElementsInView(_uiApp));
            // Lengthens the beam from 10 to 12 after it was dimensioned.
            Change(() => ((LocationCurve)beam.Location).Curve = Line.CreateBound(XYZ.Zero, new XYZ(12, 0, 0)));

            Start(() => new UpdateDimensionsInView(_configurations).Start(_uiApp));
            Assert.Equal(new[] { 12.0 }, Values(Dimensions()));

            // The last used configuration becomes "All": UpdateDimensions keeps the dimension's
            // own "Lengths", so only 12 remains, while ModifyDimensions applies "All", adds the 1
            // ft width and moves the group to "All".
            new ConfigurationFileRepository<AppSettings>(_configurations).Save(new AppSettings { Name = "AppSettings", LastUsedConfigurationName = "All" });
            Start(() => new UpdateDimensions(_configurations).Start(_uiApp), Dimensions().Single());
            Assert.Equal(new[] { 12.0 }, Values(Dimensions()));
            Start(() => new ModifyDimensions(_configurations).Start(_uiApp), Dimensions().Single());
            Assert.Equal(new[] { 1.0, 12.0 }, Values(Dimensions()));
            Assert.Equal(new[] { _all.ID }, Groups().Select(x => x.ID));
        }

        [Fact]
        public void DeletingInTheViewDeletesTheToolsDimensionsAndLeavesOnesDrawnByHand()
        {
            var beam = AddBeam(0, 10);
            AddBeam(5, 6);
            var byHand = DrawByHand(beam);
            Start(() => new SmartDimensionsAsyncMainViewVM(_configurations).DimensionElementsInView(_uiApp));

            Result result = Start(() => new DeleteDimensionsInView().Start(_uiApp));

            Assert.Equal(Result.Succeeded, result);
            // Only the hand-drawn dimension remains, and no group is left.
            Assert.Equal(new[] { byHand.Id }, Dimensions().Select(x => x.Id));
            Assert.Empty(Groups());
        }

        [Fact]
        public void DeletingTheSelectedDimensionsDeletesOnlyTheToolsOnesAndKeepsTheRestOfTheirGroup()
        {
            var beam = AddBeam(0, 10);
            AddBeam(5, 6);
            var byHand = DrawByHand(beam);
            Start(() => new SmartDimensionsAsyncMainViewVM(_configurations).DimensionElementsInView(_uiApp));
            // The tool's 10 for the first beam, leaving out the hand-drawn one of the same value.
            var tens = Dimensions().Where(x => x.Id != byHand.Id && Math.Abs(x.Value.Value - 10) < 1e-6).ToArray();

            // The hand-drawn dimension is selected too, but only the tool's one is deleted, so 6
            // and the hand-drawn 10 remain.
            Result result = Start(() => new DeleteDimensions().Start(_uiApp), tens.Concat(new[] { byHand }).ToArray());

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { 6.0, 10.0 }, Values(Dimensions()));
            Assert.Contains(byHand.Id, Dimensions().Select(x => x.Id));
            // The group keeps its one remaining dimension, the 6.
            Assert.Equal(new[] { 1 }, Groups().Select(x => x.DimensionIds.Count));
        }

        [Fact]
        public void UnhidingShowsTheHiddenCategoriesAndTheHiddenElementsUnlessOnlyCategoriesAreUnhidden()
        {
            var beam = AddBeam(0, 10);
            var wall = AddWall(10, 8);
            Change(() =>
            {
                // Hides the framing category in the plan and the wall by element.
                _plan.SetCategoryHidden(new ElementId(BuiltInCategory.OST_StructuralFraming), true);
                _plan.HideElements(new List<ElementId> { wall.Id });
                return 0;
            });
            // UnhideCategoriesOnly starts true, so the first call shows the beam but leaves the
            // wall hidden; once it is set to false, the second call shows the wall as well.
            var control = new ElementViewControl(_uiApp) { FormDialogType = FormDialogType.Form, ModelessDomainName = "", UnhideOnIsolate = false, UnhideCategoriesOnly = true };

            control.UnhideHiddenElementsWithTask();
            var shown = new FilteredElementCollector(_doc, _plan.Id).WhereElementIsNotElementType().ToElementIds();
            Assert.Contains(beam.Id, shown);
            Assert.DoesNotContain(wall.Id, shown);

            control.UnhideCategoriesOnly = false;
            control.UnhideHiddenElementsWithTask();
            Assert.Contains(wall.Id, new FilteredElementCollector(_doc, _plan.Id).WhereElementIsNotElementType().ToElementIds());
        }
    }
}
