/*
 * Exercises the wall-framing tools against an in-memory Revit document: how layers of two walls
 * meet at a corner, how assembly detail views are made, updated, purged, turned, cropped and
 * named, how frame hosts, members, parts and details get their sort marks, and how the CNC marking
 * providers and filters are chosen. Each test instance builds a fresh document in its constructor
 * and points the configuration and library paths at its own temporary folder. Global state is
 * switched for the run and put back in Dispose. Most document edits go through Change, so every
 * helper that adds or edits elements does it inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.CompoundStructureExtensions.Classes;
using BrinoNo.CompoundStructureExtensions.Utilities;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Providers.FramingCncMarkingProviders;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark.Sort.SortMarkers;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils.ElementFiltering;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.ViewerManagement;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using BrinoNo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;
using BrinoNo.WorkshopDrawings.Model;
using Xunit;
using static BrinoNo.Tests.TestUser;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Tests
{
    /// <summary>
    /// A project with a level, a wall type of an exterior finish, a core and an interior finish,
    /// and the view types of sections; the framing settings in a folder of their own.
    /// </summary>
    public class FramingNumberingViewsTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance, so saved sort-mark files and repositories of one test
        /// never reach another; Dispose deletes it.
        /// </summary>
        private readonly string _settings = Path.Combine(Path.GetTempPath(), "BrinoNoTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The values the AppDomain held before the constructor replaced them, kept so Dispose can
        /// restore them even when they were null.
        /// </summary>
        private readonly object _configsRoot = AppDomain.CurrentDomain.GetData("ApplicationData_ConfigsRootPath");
        private readonly object _library = AppDomain.CurrentDomain.GetData("PelreLiaRevitBidExtentionsDOC2.LibraryPathFull");
        /// <summary>
        /// Global host type and setting folder name as found, restored in Dispose because tests
        /// such as the CNC one change them.
        /// </summary>
        private readonly FrameHostType _hostType = GLOBAL_STATE.FRAME_HOST_TYPE;
        private readonly string _settingFolderName = GLOBAL_STATE.CommonSettingFolderName;
        private readonly Document _doc = new Document("Framing", "");
        /// <summary>
        /// Built on the same application the document is activated in, so providers reading the UI
        /// application see this document.
        /// </summary>
        private readonly UIApplication _uiApp;
        private Level _level;
        private WallType _wallType;
        private FamilySymbol _beamType;

        /// <summary>
        /// Every test runs on this setup: a level at elevation 0, a wall type 0.1 + 0.5 + 0.1 = 0.7
        /// wide with one exterior and one interior shell, a section view family type named
        /// "Section", and a beam type.
        /// </summary>
        public FramingNumberingViewsTests()
        {
            // Redirects the configs root and the library to the temporary folder before anything
            // reads them; the library is a subfolder the sort-mark tests write files into.
            AppDomain.CurrentDomain.SetData("ApplicationData_ConfigsRootPath", _settings);
            AppDomain.CurrentDomain.SetData("PelreLiaRevitBidExtentionsDOC2.LibraryPathFull", Path.Combine(_settings, "Library"));
            // The framing code reads the host type globally; wall framing is the default every
            // test starts from.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
            var application = new Autodesk.Revit.ApplicationServices.Application();
            // The document must be active in the application before the UI application is built on
            // it.
            application.Activate(_doc);
            _uiApp = new UIApplication(application);
            // The lambda returns 0 only because Change takes a Func and needs a value.
            Change(() =>
            {
                _level = Level.Create(_doc, 0);
                // Exterior shell count 1 makes Finish1 the exterior shell and, by WallTypeOf,
                // Finish2 the interior one.
                _wallType = WallTypeOf(1, (MaterialFunctionAssignment.Finish1, 0.1), (MaterialFunctionAssignment.Structure, 0.5), (MaterialFunctionAssignment.Finish2, 0.1));
                // DetailView and the section creation calls take the first ViewFamilyType of the
                // document, which is this one.
                _doc.AddElement(new ViewFamilyType { ViewFamily = ViewFamily.Section }).SetNameInternal("Section");
                _beamType = TestUser.BeamType(_doc);
                return 0;
            });
        }

        /// <summary>
        /// Restores every global the constructor or a test changed, then removes the temporary
        /// settings folder with all files written into it.
        /// </summary>
        public void Dispose()
        {
            AppDomain.CurrentDomain.SetData("ApplicationData_ConfigsRootPath", _configsRoot);
            AppDomain.CurrentDomain.SetData("PelreLiaRevitBidExtentionsDOC2.LibraryPathFull", _library);
            GLOBAL_STATE.FRAME_HOST_TYPE = _hostType;
            GLOBAL_STATE.CommonSettingFolderName = _settingFolderName;
            // Recursive delete, since the tests write into nested SortMark and Library folders.
            if (Directory.Exists(_settings)) Directory.Delete(_settings, true);
        }

        /// <summary>
        /// Runs the change in a transaction of the test document and hands back its result.
        /// </summary>
        private T Change<T>(Func<T> change) => TestUser.InTransaction(_doc, change);

        /// <summary>
        /// A wall type of the layers from its exterior face; the exterior shell is the first
        /// layers, the interior shell the last one (none when there are no exterior shells).
        /// </summary>
        private WallType WallTypeOf(int exteriorShells, params (MaterialFunctionAssignment Function, double Width)[] layers)
        {
            // Each call adds a new type element, so the tests can hold several wall types side by
            // side.
            var type = _doc.AddElement(new WallType());
            // The width parameter is the sum of the layer widths, e.g. 0.1 + 0.5 + 0.1 = 0.7 for
            // the default type.
            type.AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", StorageType.Double, layers.Sum(x => x.Width));
            // The layers keep the order given, the exterior face first; no material is set on any
            // of them.
            var structure = CompoundStructure.CreateSimpleCompoundStructure(layers.Select(x => new CompoundStructureLayer(x.Width, x.Function, null)).ToList());
            structure.SetNumberOfShellLayers(ShellLayerType.Exterior, exteriorShells);
            // The interior shell is the last layer only when there is an exterior shell; with 0
            // exterior shells every layer is outside the shells.
            structure.SetNumberOfShellLayers(ShellLayerType.Interior, exteriorShells > 0 ? 1 : 0);
            type.SetCompoundStructure(structure);
            return type;
        }

        /// <summary>
        /// Adds a wall of the type on the test level whose location line runs from (x0, y0) to (x1,
        /// y1) at z = 0; the direction of the line decides which side is exterior.
        /// </summary>
        private Wall AddWall(WallType type, double x0, double y0, double x1, double y1) => Change(() =>
        {
            var wall = _doc.AddElement(new Wall());
            wall.SetTypeIdInternal(type.Id);
            wall.LevelId = _level.Id;
            // The line is bound, so equal end points cannot make a wall.
            wall.Location = new LocationCurve(Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)));
            return wall;
        });

        /// <summary>
        /// The layer of the east wall each layer of the south wall runs into at their corner, as
        /// "function/place" from the exterior face, for an L (true) or a butt join.
        /// </summary>
        private List<string> JoinedLayers(WallType southType, WallType eastType, bool lJoin)
        {
            // Same placement as in the L-corner test: the south wall runs from x = 10 to x = 0,
            // the east wall from y = 10 down to y = 0, meeting at (10, 0).
            var south = AddWall(southType, 10, 0, 0, 0);
            var east = AddWall(eastType, 10, 10, 10, 0);
            // For every south layer, asks the factory which east layer it runs into, looking along
            // -X from the south wall with +Y as the other direction; lJoin picks L or butt join,
            // and the result reads Function/LayerId, LayerId being the place counted from the
            // exterior face.
            return south.GetAllLayers().Select(x => IConnectingLayerInfoFactory.Create(east, south, x, XYZ.BasisX.Negate(), XYZ.BasisY, false, lJoin).GetLayer())
                .Select(x => x.Layer.Function + "/" + x.Layer.LayerId).ToList();
        }

        /// <summary>
        /// With the default 0.7 type, the east wall's layer centres lie at 10.35 - 0.05 = 10.3 for
        /// Finish1, 10.35 - 0.1 - 0.25 = 10.0 for Structure and 10.35 - 0.6 - 0.05 = 9.7 for
        /// Finish2.
        /// </summary>
        [Fact]
        public void AtAnLCornerEachLayerRunsIntoTheSameLayerOfTheOtherWallAndMembersAreCutOnItsCentre()
        {
            // The south wall faces -Y, the east wall +X; they meet at (10, 0), the east wall's
            // exterior face at x = 10.35.
            var south = AddWall(_wallType, 10, 0, 0, 0);
            // Runs from y = 10 to y = 0 so its exterior face is on the +X side at x = 10.35, half
            // the 0.7 width beyond the line.
            var east = AddWall(_wallType, 10, 10, 10, 0);
            // A member line along X at y = -0.25, inside the south wall, used to find where each
            // joined layer cuts it.
            var member = Line.CreateBound(new XYZ(0, -0.25, 0), new XYZ(5, -0.25, 0));

            // The last argument true asks for an L join.
            var joins = south.GetAllLayers().Select(x => IConnectingLayerInfoFactory.Create(east, south, x, XYZ.BasisX.Negate(), XYZ.BasisY, false, true)).ToList();

            // The south wall lists its layers from the interior face: Finish2, Structure, Finish1,
            // the reverse of the type's exterior-first order.
            Assert.Equal(new[] { "Finish2", "Structure", "Finish1" }, south.GetAllLayers().Select(x => x.Layer.Function.ToString()));
            // Each south layer meets the east layer of its own function; the places 2, 1, 0 are
            // counted from the east wall's exterior face.
            Assert.Equal(new[] { "Finish2/2", "Structure/1", "Finish1/0" }, joins.Select(x => x.GetLayer().Layer.Function + "/" + x.GetLayer().Layer.LayerId));
            // Every joined layer belongs to the east wall, never to the south wall passed
            // alongside it.
            Assert.All(joins, x => Assert.Equal(east.Id, x.GetLayer().Host.Id));
            // The member is cut at the centre of the joined layer: 9.7, 10.0 and 10.3 as worked
            // out above; rounding to six places absorbs floating error.
            Assert.Equal(new[] { 9.7, 10.0, 10.3 }, joins.Select(x => Math.Round(x.GetIntersection(member).X, 6)));
            // The width reported is that of the joined east layer, the same 0.1, 0.5, 0.1 here
            // because both walls share a type.
            Assert.Equal(new[] { 0.1, 0.5, 0.1 }, joins.Select(x => x.Width));
        }

        /// <summary>
        /// Built from single-core, two-core and insulated types; none but insulated has shells, so
        /// the shell rules are seen only in the last two cases.
        /// </summary>
        [Fact]
        public void TheJoinTableSendsACoreIntoTheOtherCoreAtAnLAndToItsNearFaceAtAButtWhileAFinishShellMeetsItsOwnFunction()
        {
            // A wall of one 0.5 structure layer and no shells.
            var oneCore = Change(() => WallTypeOf(0, (MaterialFunctionAssignment.Structure, 0.5)));
            // Insulation at place 0, structure at 1, substrate at 2, no shells.
            var twoCore = Change(() => WallTypeOf(0, (MaterialFunctionAssignment.Insulation, 0.2), (MaterialFunctionAssignment.Structure, 0.4), (MaterialFunctionAssignment.Substrate, 0.1)));
            // Two exterior shells make Finish1 and Insulation exterior shells; Finish2 is the
            // interior shell.
            var insulated = Change(() => WallTypeOf(2, (MaterialFunctionAssignment.Finish1, 0.1), (MaterialFunctionAssignment.Insulation, 0.2), (MaterialFunctionAssignment.Structure, 0.5), (MaterialFunctionAssignment.Finish2, 0.1)));

            // At an L the single core meets the other wall's core, Structure at place 1.
            Assert.Equal(new[] { "Structure/1" }, JoinedLayers(oneCore, twoCore, true));
            // At a butt join the same core stops at place 2, the substrate on the face nearer the
            // south wall.
            Assert.Equal(new[] { "Substrate/2" }, JoinedLayers(oneCore, twoCore, false));
            // Two walls of the same type at an L: every layer meets its own function, listed from
            // the interior face.
            Assert.Equal(new[] { "Substrate/2", "Structure/1", "Insulation/0" }, JoinedLayers(twoCore, twoCore, true));
            // An exterior insulation the other wall lacks stops at its core at an L and at its
            // exterior finish at a butt join; the finishes meet the finishes.
            Assert.Equal(new[] { "Finish2/2", "Structure/1", "Structure/1", "Finish1/0" }, JoinedLayers(insulated, _wallType, true));
            // At a butt join the exterior insulation, which _wallType lacks, stops at the exterior
            // finish, place 0, beside the finish that also meets Finish1.
            Assert.Equal(new[] { "Finish2/2", "Structure/1", "Finish1/0", "Finish1/0" }, JoinedLayers(insulated, _wallType, false));
        }

        /// <summary>
        /// Cases where the table looks past the core: a layer finding its own function at an L, and
        /// the layer sitting between two cores at a butt join.
        /// </summary>
        [Fact]
        public void TheJoinTableStopsALayerAtItsOwnFunctionAtAnLAndTheLayerBetweenTwoCoresBetweenTheOtherWallsAtAButt()
        {
            // Two 0.2 structure layers around a 0.2 insulation.
            var aroundInsulation = Change(() => WallTypeOf(0, (MaterialFunctionAssignment.Structure, 0.2), (MaterialFunctionAssignment.Insulation, 0.2), (MaterialFunctionAssignment.Structure, 0.2)));
            // Two 0.2 structure layers around a 0.1 substrate.
            var aroundSubstrate = Change(() => WallTypeOf(0, (MaterialFunctionAssignment.Structure, 0.2), (MaterialFunctionAssignment.Substrate, 0.1), (MaterialFunctionAssignment.Structure, 0.2)));
            // Insulation first from the exterior, then two substrates, then a 0.4 structure.
            var onSubstrates = Change(() => WallTypeOf(0, (MaterialFunctionAssignment.Insulation, 0.1), (MaterialFunctionAssignment.Substrate, 0.1), (MaterialFunctionAssignment.Substrate, 0.1), (MaterialFunctionAssignment.Structure, 0.4)));

            // Last in the interior-first list is the exterior insulation; at an L it reaches the
            // insulation between the other wall's two cores, place 1.
            Assert.Equal("Insulation/1", JoinedLayers(onSubstrates, aroundInsulation, true).Last());
            // At a butt join the insulation between two cores stops at the substrate between the
            // other wall's cores, and each core meets the core at its own place.
            Assert.Equal(new[] { "Structure/2", "Substrate/1", "Structure/0" }, JoinedLayers(aroundInsulation, aroundSubstrate, false));
        }

        /// <summary>
        /// A beam of the test type on the level starting at (x, y) with the given length; with no
        /// host its HostId is InvalidElementId.
        /// </summary>
        private FamilyInstance AddBeam(double x, double y, double length, Element host = null) => Change(() =>
        {
            var beam = TestUser.Beam(_doc, _level, _beamType, x, y, length);
            beam.HostId = host?.Id ?? ElementId.InvalidElementId;
            return beam;
        });

        /// <summary>
        /// An assembly of the type name made of the members, its coordinate system at the origin.
        /// </summary>
        private AssemblyInstance Assembly(string typeName, params Element[] members) => Change(() =>
        {
            // Creates the assembly with only its type name set; several instances of one name
            // count as the same assembly type in the view tests.
            var assembly = _doc.AddElement(new AssemblyInstance { AssemblyTypeName = typeName });
            // Membership is set from each member's side; a member already in another assembly is
            // moved to this one.
            foreach (var member in members) member.AssemblyInstanceId = assembly.Id;
            return assembly;
        });

        /// <summary>
        /// A smart assembly configuration that makes a front elevation and a section of an assembly.
        /// </summary>
        private static DefaultWorkShopmanager Configuration(string name, bool onlyForPrimaryAssembly)
        {
            // The configuration name is what the batch update later looks up in the repository.
            var configuration = new DefaultWorkShopmanager { ConfigurationName = name };
            // True makes views only for the main instance of an assembly type; false lets every
            // instance get its own.
            configuration.AssemblyViewsConfig.CreateDetailViewsOnlyForPrimaryAssembly = onlyForPrimaryAssembly;
            // The third argument is the suffix of the view name, so views come out as "<type name>
            // - Front" and "<type name> - Section".
            configuration.AssemblyViewsConfig.AssemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.ElevationFront, false, "Front"));
            configuration.AssemblyViewsConfig.AssemblyViewConfigItems.Add(new SmartViewConfigItem(RevitAssemblyViewType.Section, false, "Section"));
            return configuration;
        }

        /// <summary>
        /// Every section view in the document, detail views and assembly views alike; plans are
        /// left out.
        /// </summary>
        private List<View> Views() => new FilteredElementCollector(_doc).OfClass(typeof(ViewSection)).Cast<View>().ToList();

        /// <summary>
        /// Names sorted, so assertions do not depend on the order views were made in.
        /// </summary>
        private static List<string> Names(IEnumerable<View> views) => views.Select(x => x.Name).OrderBy(x => x).ToList();

        /// <summary>
        /// A section of the document, kept as a detail view of the host.
        /// </summary>
        private ViewSection DetailView(Element host) => Change(() =>
        {
            // An empty bounding box is enough here: the view only needs to exist and be tied to
            // the host.
            var view = ViewSection.CreateSection(_doc, new FilteredElementCollector(_doc).OfClass(typeof(ViewFamilyType)).FirstElementId(), new BoundingBoxXYZ());
            // The link is what GetHostUniqueId, GetHostViews and the purger read later to find the
            // view's element.
            DetailViewMakeshiftAssemblyUtils.LinkViewToHost(view, host);
            return view;
        });

        /// <summary>
        /// Two instances of type W1 with the primary-only configuration, then an update after a
        /// view is lost and a stray one is added.
        /// </summary>
        [Fact]
        public void AnAssemblyTypeGetsItsViewsOnItsMainInstanceOnlyAndTheBatchUpdateRemakesAMissingOneAndTakesTheOthersAway()
        {
            // The first instance made is the main one of type W1; views land on it even when
            // another instance asks.
            var first = Assembly("W1", AddBeam(0, 0, 10));
            var second = Assembly("W1", AddBeam(0, 5, 10));
            var configuration = Configuration("Walls", true);

            // Create is run for the second instance, yet the assertions below find the views
            // hosted by the first.
            CaptureConsole(() => Change(() =>
            {
                new SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(new UIDocument(_doc), second, configuration, null).Create();
                return 0;
            }));

            // Only the two configured views exist after Create, named by the type name and the
            // item suffix.
            Assert.Equal(new[] { "W1 - Front", "W1 - Section" }, Names(Views()));
            // Both are linked to the main instance, not to the second instance that was passed.
            Assert.All(Views(), x => Assert.Equal(first.UniqueId, DetailViewMakeshiftAssemblyUtils.GetHostUniqueId(x)));
            var front = Views().Single(x => x.Name == "W1 - Front");
            // The front elevation looks along -Y, at the beam's side that faces -Y.
            Assert.True(front.ViewDirection.IsAlmostEqualTo(XYZ.BasisY.Negate()));
            // The crop runs a foot past the beam on both ends: the beam spans x 0..10, so -1 to 11
            // in model coordinates.
            Assert.Equal(new[] { -1.0, 11.0 }, new[] { front.CropBox.Transform.OfPoint(front.CropBox.Min).X, front.CropBox.Transform.OfPoint(front.CropBox.Max).X });

            // The section is deleted and the second instance got a view of its own; the batch update
            // finds the configuration by the name the main instance keeps.
            Change(() => _doc.Delete(Views().Single(x => x.Name == "W1 - Section").Id));
            // A detail view put on the non-main instance, which the batch update is expected to
            // delete.
            var stray = DetailView(second);
            // A section owned by the first instance through its associated assembly, plus a title
            // block family "Title Block" with type "A3" for the sheet.
            var owned = Change(() =>
            {
                var view = ViewSection.CreateSection(_doc, new FilteredElementCollector(_doc).OfClass(typeof(ViewFamilyType)).FirstElementId(), new BoundingBoxXYZ());
                view.AssociatedAssemblyInstanceId = first.Id;
                var family = _doc.AddElement(new Family());
                family.SetNameInternal("Title Block");
                family.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
                var titleBlock = _doc.AddElement(new FamilySymbol { FamilyId = family.Id });
                titleBlock.SetNameInternal("A3");
                titleBlock.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
                return view;
            });
            // The title block is named as "Family: Type", the form the sheet lookup reads.
            configuration.AssemblySheetConfig.TitleBlockName = "Title Block: A3";
            // Saved to the document's repository so the updater can find it by name.
            AssemblyViewConfigRepository.GetRepository(_doc).Save(configuration);
            Change(() =>
            {
                // The main instance keeps only the configuration name; the updater is given the
                // second instance and still finds it.
                new AssemblyInfo { ConfigurationName = "Walls" }.PersistOn(first);
                return 0;
            });
            // Starts as Failed so a silent skip of the updater cannot pass the Succeeded
            // assertion.
            Result result = Result.Failed;
            CaptureConsole(() =>
            {
                // The updater receives the open transaction itself, so it runs inside a
                // transaction the test starts and commits.
                using (var t = new Transaction(_doc, "update"))
                {
                    t.Start();
                    // False is passed as the last argument, unlike the per-instance test that
                    // passes true.
                    result = new DetailViewBatchUpdater(_doc).CreateUpdateDetailViews(new List<AssemblyInstance> { second }, t, false);
                    t.Commit();
                }
            });

            Assert.Equal(Result.Succeeded, result);
            // The stray view of the second instance is deleted rather than kept.
            Assert.False(stray.IsValidObject);
            // The assembly's own view and the detail views kept for it are placed on the sheet of its
            // type, made with the title block.
            var sheet = new FilteredElementCollector(_doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().Single();
            // One sheet, named after the assembly type W1.
            Assert.Equal("W1", sheet.Name);
            // Every section view, the owned one included, is placed on that sheet by exactly one
            // viewport.
            Assert.Equal(Views().Select(x => x.Id).OrderBy(x => x.IntegerValue), new FilteredElementCollector(_doc).OfClass(typeof(Viewport)).Cast<Viewport>().Where(x => x.SheetId == sheet.Id).Select(x => x.ViewId).OrderBy(x => x.IntegerValue));
            // The deleted Section is made again; apart from the owned view the set is the same two
            // names as after Create.
            Assert.Equal(new[] { "W1 - Front", "W1 - Section" }, Names(Views().Where(x => x.Id != owned.Id)));
            Assert.All(Views().Where(x => x.Id != owned.Id), x => Assert.Equal(first.UniqueId, DetailViewMakeshiftAssemblyUtils.GetHostUniqueId(x)));
            // The progress bar the updater shows is closed again by the time it returns.
            Assert.False(Ac.ProgressBar.Progress.IsShown);
        }

        /// <summary>
        /// Type W2 has a per-instance configuration on its first instance; type W3 has no
        /// configuration at all.
        /// </summary>
        [Fact]
        public void AnAssemblyWithAConfigurationOfItsOwnForEveryInstanceGivesEachInstanceItsViews()
        {
            var first = Assembly("W2", AddBeam(0, 0, 10));
            var second = Assembly("W2", AddBeam(0, 5, 10));
            var other = Assembly("W3", AddBeam(0, 10, 10));
            // One detail view for each of first and other before the update, so their counts show
            // what was added.
            DetailView(first);
            DetailView(other);
            Change(() =>
            {
                // The configuration travels inside the instance data rather than by name, and it
                // makes views for every instance.
                new AssemblyInfo { InstanceConfiguration = new AssemblyInstanceConfiguration { Configuration = Configuration("Own", false) } }.PersistOn(first);
                return 0;
            });
            var before = Views().Count;

            // No transaction is passed here; the update runs inside the transaction Change opens.
            CaptureConsole(() => Change(() => new DetailViewBatchUpdater(_doc).CreateUpdateDetailViews(new List<AssemblyInstance> { first, second, other }, null, true)));

            // The type W3 has no configuration: its instance keeps its one view and gets none.
            Assert.Equal(before + 4, Views().Count);
            // The view made before plus the two new ones.
            Assert.Equal(3, DetailViewMakeshiftAssemblyUtils.GetHostViews(first).Count);
            // The second instance's views take a " (1)" suffix, since the first instance already
            // holds the plain names.
            Assert.Equal(new[] { "W2 - Front (1)", "W2 - Section (1)" }, Names(DetailViewMakeshiftAssemblyUtils.GetHostViews(second)));
            Assert.Single(DetailViewMakeshiftAssemblyUtils.GetHostViews(other));
        }

        /// <summary>
        /// A plan, two detail views of a member that is then deleted, and one detail view of a
        /// member that stays.
        /// </summary>
        [Fact]
        public void PurgingDeletesTheDetailViewsOfDeletedElementsClosingAnOpenOneAndSaysHowMany()
        {
            var plan = Change(() =>
            {
                // A plan view that is not a detail view; it must remain open after the purge.
                var view = _doc.AddElement(new ViewPlan { LevelId = _level.Id });
                view.SetNameInternal("Level 1");
                return view;
            });
            var gone = AddBeam(0, 0, 10);
            var kept = AddBeam(0, 5, 10);
            var goneViews = new[] { DetailView(gone), DetailView(gone) };
            var keptView = DetailView(kept);
            var uiDoc = new UIDocument(_doc);
            // Opening goneViews[1] and then the plan leaves two views open, one of them about to
            // lose its host.
            uiDoc.ActiveView = goneViews[1];
            uiDoc.ActiveView = plan;
            // The element goes, its views stay until the purge finds them without a host.
            Change(() => _doc.Delete(gone.Id));
            var said = new List<string>();
            Result result = Result.Failed;

            // AnswerDialogs gets the dialogs the purger raises, and Note(said) collects their text
            // into said for the assertions.
            CaptureConsole(() => AnswerDialogs(() => result = Change(() => new DetailViewMakeshiftAssemblyPurger(_doc).PurgeViewsWithNoHost()), Note(said)));

            Assert.Equal(Result.Succeeded, result);
            Assert.All(goneViews, x => Assert.False(x.IsValidObject));
            Assert.True(keptView.IsValidObject);
            // Only the plan is left open: the purger closed the open detail view before deleting
            // it.
            Assert.Equal(new[] { plan.Id }, uiDoc.GetOpenUIViews().Select(x => x.ViewId));
            // The count is of views deleted, 2 here.
            Assert.Equal(new[] { "2 detail views without their element were deleted." }, said);

            // A second run that deletes all detail views, hosted ones included.
            CaptureConsole(() => AnswerDialogs(() => Change(() => new DetailViewMakeshiftAssemblyPurger(_doc).DeleteAllDetailViews()), Note(said)));

            Assert.False(keptView.IsValidObject);
            // Only keptView was left to delete, so the count is 1.
            Assert.Equal("1 detail views were deleted.", said.Last());
        }

        /// <summary>
        /// The views a configuration of the kinds makes for the assembly.
        /// </summary>
        private List<View> MakeViews(AssemblyInstance assembly, params RevitAssemblyViewType[] kinds)
        {
            // Each kind is added with its enum name as the suffix, so the views come out as "<type
            // name> - <kind>".
            var configuration = new DefaultWorkShopmanager { ConfigurationName = "Layout" };
            foreach (var kind in kinds)
                configuration.AssemblyViewsConfig.AssemblyViewConfigItems.Add(new SmartViewConfigItem(kind, false, kind.ToString()));
            Change(() =>
            {
                new SmartAssembliesMultiAssemblyPlusFreeDetailViewsManager(new UIDocument(_doc), assembly, configuration, null).Create();
                return 0;
            });
            // Views are returned in the order of kinds, so callers can index them; Single fails
            // the test if a name is missing or doubled.
            return kinds.Select(x => Views().Single(v => v.Name == assembly.AssemblyTypeName + " - " + x)).ToList();
        }

        /// <summary>
        /// The rotater is run on the front view several times to show the turn is applied once, a
        /// configuration-wide turn wins over the item's, and clearing the item's turn restores the
        /// view.
        /// </summary>
        [Fact]
        public void ASectionIsTurnedAsConfiguredOnceHoweverOftenItIsUpdatedAndTurnedBackWhenTheTurnIsTakenAway()
        {
            var assembly = Assembly("R1", AddBeam(0, 0, 10));
            var front = (ViewSection)MakeViews(assembly, RevitAssemblyViewType.ElevationFront).Single();
            // The item asks for a quarter turn clockwise of the front elevation.
            var item = new AssemblyViewConfigItem { AssemblieViewType = RevitAssemblyViewType.ElevationFront, ViewSectionRotationType = ViewSectionRotation.Rotate90Clockwise };
            var config = new AssemblyViewConfig();
            var data = new AssemblyData(assembly);
            // IsSmartAssemblies is a global setting, saved here and put back in the finally block
            // so other tests see it unchanged.
            var smartAssemblies = BrinoNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.IsSmartAssemblies;
            BrinoNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.IsSmartAssemblies = true;
            try
            {
                // isUpdate tells first creation from a later update; makeshift is passed through
                // unchanged.
                void Rotate(AssemblyViewConfig with, bool isUpdate, bool makeshift = false) =>
                    Change(() => { new AssemblyViewRotater(RevitAssemblyViewType.ElevationFront, item).RotateViewSection(front, with, data, isUpdate, makeshift); return 0; });

                // Before any turn the front view's right is +X and up is +Z.
                Assert.True(front.RightDirection.IsAlmostEqualTo(XYZ.BasisX) && front.UpDirection.IsAlmostEqualTo(XYZ.BasisZ));
                Rotate(config, false);
                // After the quarter turn clockwise, right becomes -Z and up becomes +X.
                Assert.True(front.RightDirection.IsAlmostEqualTo(XYZ.BasisZ.Negate()) && front.UpDirection.IsAlmostEqualTo(XYZ.BasisX));
                // The crop box is turned with the view, not just the view directions.
                Assert.True(front.CropBox.Transform.BasisX.IsAlmostEqualTo(XYZ.BasisZ.Negate()));
                // Two updates with the same setting must leave the view as it was after the first
                // turn.
                Rotate(config, true);
                Rotate(config, true);
                // Still turned once, and the view still looks along -Y.
                Assert.True(front.RightDirection.IsAlmostEqualTo(XYZ.BasisZ.Negate()) && front.ViewDirection.IsAlmostEqualTo(XYZ.BasisY.Negate()));
                // A turn of the whole configuration overrides the view's own.
                config.ViewSectionRotationType = ViewSectionRotation.Rotate180;
                // Rotate180 on the configuration replaces the item's quarter turn: right -X, up
                // -Z.
                Rotate(config, true);
                Assert.True(front.RightDirection.IsAlmostEqualTo(XYZ.BasisX.Negate()) && front.UpDirection.IsAlmostEqualTo(XYZ.BasisZ.Negate()));
                config.ViewSectionRotationType = ViewSectionRotation.None;
                // With the configuration's turn cleared, a makeshift update and an update with no
                // configuration follow.
                Rotate(config, true, true);
                Rotate(null, true);
                // The view is still turned so right is -X after those two calls.
                Assert.True(front.RightDirection.IsAlmostEqualTo(XYZ.BasisX.Negate()));
                item.ViewSectionRotationType = ViewSectionRotation.None;
                // Item and configuration both without a turn: the view goes back to right +X, up
                // +Z.
                Rotate(config, true);
                Assert.True(front.RightDirection.IsAlmostEqualTo(XYZ.BasisX) && front.UpDirection.IsAlmostEqualTo(XYZ.BasisZ));
            }
            finally
            {
                BrinoNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.IsSmartAssemblies = smartAssemblies;
            }
        }

        /// <summary>
        /// Dimension lines in the front view sit 4 feet beyond each end of the beam and 3 feet
        /// above its top; crops and viewers are moved half way to them.
        /// </summary>
        [Fact]
        public void CropsReachHalfWayToTheFirstDimensionLineOfAnotherViewAndViewersMoveHalfWayToTheFrontViewsDimensionLines()
        {
            // The beam's box is x 0..10, y -0.5..0.5, z 0..2; its views are cropped a foot around it.
            var assembly = Assembly("S1", AddBeam(0, 0, 10));
            // views[0] is front, views[1] top, views[2] left, by the order MakeViews keeps.
            var views = MakeViews(assembly, RevitAssemblyViewType.ElevationFront, RevitAssemblyViewType.ElevationTop, RevitAssemblyViewType.ElevationLeft);
            View front = views[0], top = views[1], left = views[2];
            var config = new AssemblyViewConfig();
            // The same three kinds in a separate configuration handed to the shrinker and the
            // mover.
            foreach (var kind in new[] { RevitAssemblyViewType.ElevationFront, RevitAssemblyViewType.ElevationTop, RevitAssemblyViewType.ElevationLeft })
                config.AssemblyViewConfigItems.Add(new SmartViewConfigItem(kind, false, kind.ToString()));
            Change(() =>
            {
                // Vertical lines at x = 14 and x = -4, and a horizontal line at z = 5, all placed
                // in the front view with no references.
                foreach (var line in new[] { Line.CreateBound(new XYZ(14, 0, 0), new XYZ(14, 0, 2)), Line.CreateBound(new XYZ(-4, 0, 0), new XYZ(-4, 0, 2)), Line.CreateBound(new XYZ(0, 0, 5), new XYZ(10, 0, 5)) })
                    _doc.AddElement(new Dimension(front, line, new List<Reference>()));
                return 0;
            });
            // Crop ends in model X, rounded and sorted so direction of the view does not change
            // the order.
            double[] CropX(View view) => new[] { view.CropBox.Transform.OfPoint(view.CropBox.Min).X, view.CropBox.Transform.OfPoint(view.CropBox.Max).X }
                .Select(x => Math.Round(x, 6)).OrderBy(x => x).ToArray();
            // Taken before the move to show the front view's own crop does not change.
            var frontCrop = CropX(front);

            Change(() =>
            {
                // Crops of the other views reach half way from the assembly to the front view's
                // first dimension line.
                new ShirnkViewers(assembly).ShrinkExtendViewersToMiddleBetweenAssemblieAndFirstDimension(_doc, views, config);
                // The bounding planes of the assembly give the box the half-way points are
                // measured from.
                new MoveViewersToMidleBwteenElementAndFirstDimension(_doc, SixBoundingPlanes.GetBoundingPlanesOfAssemblie(assembly), config).Move(views);
                return 0;
            });

            // Half way from 0 to -4 is -2 and from 10 to 14 is 12, so the top view's crop is
            // -2..12.
            Assert.Equal(new[] { -2.0, 12.0 }, CropX(top));
            Assert.Equal(frontCrop, CropX(front));
            // The left view's origin moves half way from the beam's end at 0 to the dimension at
            // -4.
            Assert.Equal(-2.0, left.Origin.X, 6);
            // The top view's origin moves half way from the beam top at z = 2 to the dimension at
            // z = 5: 3.5.
            Assert.Equal(3.5, top.Origin.Z, 6);
            // The front view's origin ends at x = 5, the middle of the beam.
            Assert.Equal(5.0, front.Origin.X, 6);
        }

        /// <summary>
        /// Naming with a fallback allowed, spot dimensions deleting their views by id, and the
        /// title block list of a sheet item.
        /// </summary>
        [Fact]
        public void AViewThatCannotTakeItsNameIsReportedAndSpotDimensionsAndTitleBlocksAreFoundByTheirIds()
        {
            var assembly = Assembly("N1", AddBeam(0, 0, 10));
            var views = MakeViews(assembly, RevitAssemblyViewType.ElevationFront, RevitAssemblyViewType.ElevationTop);
            // The logger is shared across the run, so it is emptied before asserting a single
            // message.
            AssemblyErrorLoger.Items.Clear();

            // The top view asks for the front view's name; the last argument true lets it take
            // another.
            var renamed = Change(() => new ViewConfigItem().SetViewName(views[1], "ElevationFront", "N1 - ", true));

            Assert.False(renamed);
            // Since the name is taken, the view gets it with a 1 appended.
            Assert.Equal("N1 - ElevationFront1", views[1].Name);
            // The failure is logged even though a fallback name was given.
            Assert.Equal("The view could not be named \"N1 - ElevationFront\": another view has that name.", AssemblyErrorLoger.Items.Single().Message);
            // A free name succeeds and returns true.
            Assert.True(Change(() => new ViewConfigItem().SetViewName(views[1], "Top", "N1 - ")));
            Assert.Equal("N1 - Top", views[1].Name);

            var spots = new SpotDimensionsInView();
            // One instance per view, plus an empty instance that must not stop the delete.
            spots.SpotDimensions.AddRange(views.Select(x => new SpotDimensionInstance(x)));
            spots.SpotDimensions.Add(new SpotDimensionInstance());
            Change(() => { spots.Delete(_doc); return 0; });
            // Deleting the spot dimensions deleted the views whose ids they hold.
            Assert.All(views, x => Assert.False(x.IsValidObject));

            Change(() =>
            {
                var family = _doc.AddElement(new Family());
                family.SetNameInternal("Title Block");
                family.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
                // Two types of one family, added A3 first to show the list is sorted by name, not
                // by creation.
                foreach (var name in new[] { "A3", "A1" })
                {
                    var titleBlock = _doc.AddElement(new FamilySymbol { FamilyId = family.Id });
                    titleBlock.SetNameInternal(name);
                    titleBlock.SetCategoryInternal(BuiltInCategory.OST_TitleBlocks);
                }
                return 0;
            });
            var sheet = new AssemblyViewSheetConfigItem { TitleBlockName = "Title Block: A3" };
            var vm = new AssemblyViewSheetConfigItemVM(_doc, sheet);
            // The list starts with the no-title-block entry, then "Family: Type" names in order.
            Assert.Equal(new[] { "-- No Titleblock --", "Title Block: A1", "Title Block: A3" }, vm.AllTitleBlocks.Select(x => x.Name));
            // The sheet item finds its title block by the "Family: Type" name, A3 being index 2.
            Assert.Equal(vm.AllTitleBlocks[2].Id, sheet.GetTitleBlockId(_doc));
            // The no-title-block entry carries an invalid id.
            Assert.Equal(ElementId.InvalidElementId, vm.AllTitleBlocks[0].Id);
        }

        /// <summary>
        /// Without the fallback flag the view keeps its name and the same message is logged.
        /// </summary>
        [Fact]
        public void AViewThatCannotTakeItsNameAndMayNotTryAnotherKeepsItsNameAndIsReported()
        {
            var assembly = Assembly("N2", AddBeam(0, 0, 10));
            var views = MakeViews(assembly, RevitAssemblyViewType.ElevationFront, RevitAssemblyViewType.ElevationTop);
            AssemblyErrorLoger.Items.Clear();

            var renamed = Change(() => new ViewConfigItem().SetViewName(views[1], "ElevationFront", "N2 - "));

            Assert.False(renamed);
            // The top view's name is unchanged.
            Assert.Equal("N2 - ElevationTop", views[1].Name);
            Assert.Equal("The view could not be named \"N2 - ElevationFront\": another view has that name.", AssemblyErrorLoger.Items.Single().Message);
        }

        /// <summary>
        /// Adds a text parameter (of the model properties group when modelProperty is set).
        /// </summary>
        private static void Text(Element element, string name, string value, bool modelProperty = false) =>
            element.AddParameter(new InternalDefinition(name, BuiltInParameter.INVALID, SpecTypeId.String.Text, modelProperty ? GroupTypeId.AdskModelProperties : null), StorageType.String, value);

        /// <summary>
        /// Adds a length parameter in internal feet; the sort-mark configs sort by it.
        /// </summary>
        private static void Number(Element element, string name, double value) =>
            element.AddParameter(new InternalDefinition(name, BuiltInParameter.INVALID, SpecTypeId.Length, null), StorageType.Double, value);

        /// <summary>
        /// The element's Mark text, or null when it has no Mark parameter.
        /// </summary>
        private static string Mark(Element element) => element.LookupParameter("Mark")?.AsString();

        /// <summary>
        /// Saves a sort-mark configuration of the elements' category as the file: sorted by "Order"
        /// (descending when asked), grouped by the host mark when the elements have one, the mark
        /// written to "Mark" as the group's prefix and the number.
        /// </summary>
        private static SMConfig SaveSortMark(string file, List<Element> elements, bool descending = false)
        {
            // References configs, writing to the Mark parameter of the category.
            var config = new SMConfig(elements[0].Category, "Mark") { DescendingSort = descending, Type = SmConfigType.References };
            // The available parameters are collected from the given elements, so Order and the
            // host mark must be on them.
            SMParameters parameters = SMParameterAnalizer.CollectParameters(config, elements);
            config.ParamsSortBy.Add(parameters.Find(p => p.DisplayName == "Order"));
            // Present only when the elements carry FM HostMemberSortMark; walls do not.
            var host = parameters.Find(p => p.DisplayName == "FM HostMemberSortMark");
            if (host != null)
            {
                config.ParamsGroupBy.Add(host);
                // The host mark goes before the number with "-" after it, giving marks like
                // "W1-2".
                config.Mark.Insert(0, new SMMarkPart(host, "", "-"));
            }
            // Drops any sort or group parameter the elements lack before saving.
            config.FixAndRemoveNonAvailableParams(parameters);
            // The file's folders may not exist yet under the temporary settings folder.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var stream = File.Create(file))
                new System.Xml.Serialization.XmlSerializer(typeof(SMConfig)).Serialize(stream, config);
            return config;
        }

        /// <summary>
        /// Walls 10 long along X at y = 0, 10, 20, …, each with an empty Mark and an Order length.
        /// </summary>
        private List<Wall> Walls(params double[] orders) => orders.Select((order, i) =>
        {
            var wall = AddWall(_wallType, 0, 10 * i, 10, 10 * i);
            Change(() => { Text(wall, "Mark", ""); Number(wall, "Order", order); return 0; });
            return wall;
        }).ToList();

        /// <summary>
        /// Walls with Order 3, 1, 2; the chosen ascending config gives their marks, and without a
        /// choice the library's descending config does.
        /// </summary>
        [Fact]
        public void FrameHostsAreNumberedByTheSortMarkConfigurationTheNumberingSetupChoosesElseByTheLibrarys()
        {
            var walls = Walls(3, 1, 2).Cast<Element>().ToList();
            var sortMarks = Path.Combine(_settings, "SortMark");
            // The chosen config lives in the SortMark folder under OST_Walls/References.
            var chosen = SaveSortMark(Path.Combine(sortMarks, "OST_Walls", "References", "Hosts.xml"), walls);
            // The library config sorts descending, so it numbers the same walls in the opposite
            // order.
            SaveSortMark(Path.Combine(_settings, "Library", "PelreLia.Revit.BID.SortMark.Config.SMConfig-Walls-FM SortMark.xml"), walls, true);
            var setup = new NumberingSetupConfiguration { LinkToSortMark = { Path = sortMarks } };
            // Selects the chosen config by its GUID.
            setup.SortFrameHosts.Items.Add(new PersistableConfigurationSelectItemModel { IsSelected = true, Item = new BrinoNo.Common.Model.DisplayModel(chosen.ConfigurationGUID, "Hosts") });
            // The setup is saved to the document, where FrameHostSorter reads it.
            NumberingSetupRepository.GetRepository(_doc).Save(setup);

            Result result = Result.Failed;
            CaptureConsole(() => result = Change(() => new FrameHostSorter(_doc).Proccess()));

            Assert.Equal(Result.Succeeded, result);
            // Ascending by Order: order 1 is 1, order 2 is 2, order 3 is 3, so the walls read 3,
            // 1, 2.
            Assert.Equal(new[] { "3", "1", "2" }, walls.Select(Mark));

            // Deselecting sends the sorter to the library config.
            setup.SortFrameHosts.Items[0].IsSelected = false;
            NumberingSetupRepository.GetRepository(_doc).Save(setup);
            CaptureConsole(() => Change(() => new FrameHostSorter(_doc).Proccess()));

            // Descending: order 3 is 1, order 2 is 2, order 1 is 3, so the walls read 1, 3, 2.
            Assert.Equal(new[] { "1", "3", "2" }, walls.Select(Mark));
            Assert.False(Ac.ProgressBar.Progress.IsShown);
        }

        /// <summary>
        /// Members and parts are marked within their wall's mark; details are then marked within
        /// their host member's.
        /// </summary>
        [Fact]
        public void FrameMembersAndPartsTakeTheirWallsMarkAndAreNumberedWithinItAndDetailsTakeTheirMembers()
        {
            var walls = Walls(1, 2);
            // Two members in wall 0, one in wall 1, and one with no host.
            var members = new[] { AddBeam(0, 0, 10, walls[0]), AddBeam(0, 1, 10, walls[0]), AddBeam(0, 10, 10, walls[1]), AddBeam(0, 20, 10) };
            var parts = walls.Select(w => Change(() =>
            {
                // One part per wall, each a unit cube with the sort parameters the config needs.
                var part = _doc.AddElement(new Part { SourceElementId = w.Id });
                part.GeometryObjects.Add(Solid.CreatePrism(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, 1, 1, 1));
                Text(part, "Mark", ""); Text(part, "FM HostMemberSortMark", ""); Number(part, "Order", 1);
                return part;
            })).ToList();
            Change(() =>
            {
                walls[0].AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "W1");
                walls[1].AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "W2");
                // Orders 2, 1, 1, 1 pair with the members in turn; Grade is a model property the
                // details copy later.
                foreach (var (member, order) in members.Zip(new[] { 2.0, 1, 1, 1 }, (m, o) => (m, o)))
                {
                    Text(member, "Mark", ""); Text(member, "FM HostMemberSortMark", ""); Text(member, "FM SortMarkCutAndVolume", ""); Number(member, "Order", order);
                    Text(member, "Grade", "C24", true);
                }
                return 0;
            });
            var library = Path.Combine(_settings, "Library");
            // The ById members config and the parts config are read from the library folder.
            SaveSortMark(Path.Combine(library, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark-ByID.xml"), members.Cast<Element>().ToList());
            SaveSortMark(Path.Combine(library, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Parts-FM SortMark.xml"), parts.Cast<Element>().ToList());

            Result result = Result.Failed;
            // Numbers members and parts using the library configs.
            CaptureConsole(() => result = Change(() => FramingSortMarkUtils.SortMarkFramingAndPart(_doc, library, FramingSortMarkUtils.FrameSortType.ById, false, "Numbering", null)));

            Assert.Equal(Result.Succeeded, result);
            // In W1 the member of order 1 is 1 and the one of order 2 is 2; the unhosted member
            // gets no mark.
            Assert.Equal(new[] { "W1-2", "W1-1", "W2-1", "" }, members.Select(Mark));
            // Members in a wall are as deep as the wall: 10 x 0.7 x 2.
            Assert.Equal("10;14", members[0].LookupParameter("FM SortMarkCutAndVolume").AsString());
            // Each part is numbered 1 within its wall's mark.
            Assert.Equal(new[] { "W1-1", "W2-1" }, parts.Select(Mark));

            // Details hosted by a member take its host mark and model properties; one with no
            // framing host is left out.
            var details = new[] { members[1], members[0], members[2], null }.Select((host, i) => Change(() =>
            {
                var detail = _doc.AddElement(new FamilyInstance { HostId = host?.Id ?? ElementId.InvalidElementId });
                detail.SetCategoryInternal(BuiltInCategory.OST_DetailComponents);
                Text(detail, "Mark", ""); Text(detail, "FM HostMemberSortMark", ""); Text(detail, "Grade", "", true); Number(detail, "Order", 3 - i);
                return (Element)detail;
            })).ToList();
            // The details config is saved under the Structural Framing name.
            SaveSortMark(Path.Combine(library, "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-FM SortMark.xml"), details);
            // A copy is handed to the marker, since it takes the unhosted detail out of the list
            // it gets.
            var collected = details.ToList();

            CaptureConsole(() => result = Change(() => FrameDetailsSortMarker.GetFrameDetailsSortMarker(_doc, collected, library, "Details").SortMarkWithProgress()));

            Assert.Equal(Result.Succeeded, result);
            // Within W1 the detail of order 2 is 1 and the one of order 3 is 2; W2's detail is 1;
            // the unhosted one stays empty.
            Assert.Equal(new[] { "W1-2", "W1-1", "W2-1", "" }, details.Select(Mark));
            // Grade is copied from the host member to its detail.
            Assert.Equal(new[] { "C24", "C24", "C24", "" }, details.Select(x => x.LookupParameter("Grade").AsString()));
            // The list passed in keeps the three hosted details only.
            Assert.Equal(details.Take(3), collected.OrderBy(x => x.Id.IntegerValue));
        }

        /// <summary>
        /// A frame of the members kept on the wall; every member knows its frame.
        /// </summary>
        private TotalFrame FrameOf(Wall wall, params FamilyInstance[] members) => Change(() =>
        {
            var frame = new TotalFrame();
            frame.TopSegments.Add(new ProfileSegment { ProfileCurve = new ProfileCurve(Line.CreateBound(XYZ.Zero, XYZ.BasisX))
            {
                FramingBeamsMngr = { FramingBeams = members.Select(x => new FramingBeam { BeamUID = x.UniqueId }).ToList() }
            } });
            foreach (var member in members)
                new StudInfo { FrameHostUID = wall.UniqueId, FrameUID = frame.UID }.PersistOn(member);
            FramePersistance.Save(wall, frame);
            return frame;
        });

        [Fact]
        public void TheNumberingSetupFindsTheFramesMembersPartsAndDetailsByTheirWallsOrOfOneFrameOnly()
        {
            // Three walls, the third never framed.
            var walls = Enumerable.Range(0, 3).Select(i => AddWall(_wallType, 0, 10 * i, 10, 10 * i)).ToList();
            // Only members[0] is hosted by a wall; members[1] belongs to a frame with no host,
            // members[2] to the second frame.
            var members = new[] { AddBeam(0, 0, 10, walls[0]), AddBeam(0, 1, 10), AddBeam(0, 10, 10) };
            var frames = new[] { FrameOf(walls[0], members[0], members[1]), FrameOf(walls[1], members[2]) };
            // A part of the second wall.
            var part = Change(() => _doc.AddElement(new Part { SourceElementId = walls[1].Id }));
            var detail = Change(() =>
            {
                // A structural connection hosted by the second frame's member.
                var hanger = _doc.AddElement(new FamilyInstance { HostId = members[2].Id });
                hanger.SetCategoryInternal(BuiltInCategory.OST_StructConnections);
                return hanger;
            });
            // Formats a host and its elements as "hostId:elementIds" to compare groups by id.
            string ByHost<T>(Tuple<FramingHost, List<T>> x) where T : Element => x.Item1.ParentHost.Id.IntegerValue + ":" + string.Join(",", x.Item2.Select(e => e.Id.IntegerValue));
            string Ids(params Element[] elements) => string.Join(",", elements.Select(e => e.Id.IntegerValue));

            var cache = new NumberingSetupFramesCache(_doc);
            // The parts are collected once inside CaptureConsole before the assertions read the
            // cache.
            CaptureConsole(() => cache.AllFramesPartsByHost.ToList());

            // Only the framed walls appear, each with its own frame.
            Assert.Equal(new[] { Ids(walls[0]) + ":" + frames[0].UID, Ids(walls[1]) + ":" + frames[1].UID },
                cache.AllFramesByHost.Select(x => Ids(x.FrameHost.ParentHost) + ":" + string.Join(",", x.Frames.Select(f => f.UID))));
            Assert.Equal(frames.Select(x => x.UID), cache.AllFramesInProject.Select(x => x.UID));
            // The unframed third wall is listed here too.
            Assert.Equal(Ids(walls.ToArray()), Ids(cache.AllFrameHostsInProjectEvenNotFramed.ToArray()));
            // Members are grouped by the wall whose frame lists them, not by their HostId.
            Assert.Equal(new[] { Ids(walls[0]) + ":" + Ids(members[0], members[1]), Ids(walls[1]) + ":" + Ids(members[2]) }, cache.AllFramesElementsByHost.Select(ByHost));
            Assert.Equal(Ids(members), Ids(cache.AllFrameElementsInProject.ToArray()));
            // Only the second wall has a part.
            Assert.Equal(new[] { Ids(walls[1]) + ":" + Ids(part) }, cache.AllFramesPartsByHost.Select(ByHost));
            Assert.Equal(Ids(detail), Ids(cache.AllProjectDetails.ToArray()));

            // A setup limited to the first wall's frame.
            var single = new NumberingSetupSingleFrame(new WallFramingManager(cache.AllFramesByHost[0].FrameHost, frames[0]));
            CaptureConsole(() => single.AllFramesPartsByHost.ToList());

            Assert.Equal(frames[0].UID, single.AllFramesByHost.Single().Frames.Single().UID);
            Assert.Equal(Ids(walls[0]), Ids(single.AllFrameHostsInProjectEvenNotFramed.ToArray()));
            Assert.Equal(Ids(members[0], members[1]), Ids(single.AllFrameElementsInProject.ToArray()));
            // The first wall has no part, so the list is empty.
            Assert.Empty(single.AllFramesPartsByHost);
        }

        [Fact]
        public void MembersAreNumberedLeftToRightThenTopDownWithTheKingsOfAnOpeningNumberedOneAfterTheOther()
        {
            // Eight vertical studs at x = 0..7, each 8 high.
            var studs = Enumerable.Range(0, 8).Select(x => Change(() =>
            {
                var stud = _doc.AddElement(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(new XYZ(x, 0, 0), new XYZ(x, 0, 8))) });
                stud.SetCategoryInternal(BuiltInCategory.OST_StructuralFraming);
                return (Element)stud;
            })).ToList();
            var frame = new TotalFrame();
            // Studs 3 and 6 are the king studs of an opening.
            frame.FrameOpenings.Add(new FrameOpening { KingBeamIds = { studs[3].Id, studs[6].Id } });

            // The input is reversed to show the numbering sorts by position, starting at 1.
            var numbered = new NumberByLeftThenByTopSpecialCaseKings(frame, _doc, XYZ.BasisX, XYZ.BasisZ).NumberElements(studs.AsEnumerable().Reverse(), 1).ToList();

            // Left to right except kings: stud 3 is 4 and its partner stud 6 follows as 5, then
            // studs 4, 5 and 7 take 6, 7 and 8.
            Assert.Equal(new[] { 1, 2, 3, 4, 6, 7, 5, 8 }, studs.Select(x => numbered.Single(n => n.Element.Id == x.Id).NumberInt));
            // The text numbers match the integer ones.
            Assert.Equal(new[] { "1", "2", "3", "4", "6", "7", "5", "8" }, studs.Select(x => numbered.Single(n => n.Element.Id == x.Id).Number));
            // Without a frame no kings are known, so numbering is plain left to right, 1 to 8.
            Assert.Equal(Enumerable.Range(1, 8), new NumberByLeftThenByTopSpecialCaseKings(null, _doc, XYZ.BasisX, XYZ.BasisZ).NumberElements(studs, 1).Select(x => x.NumberInt));
        }

        [Fact]
        public void CncMarkingIsChosenByTheHostTheToolFrames()
        {
            var uiDoc = new BrinoNo.ElementExtentions.DocumentContainer(_uiApp);

            // The host type is WallFrame from the constructor.
            var wall = new FramingCNCMarkingProviderV2(uiDoc).Provide();
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.FloorFrame;
            var floor = new FramingCNCMarkingProviderV1(uiDoc).Provide();
            // The host type is still FloorFrame, so the folder name alone makes the third provider
            // a roof one.
            GLOBAL_STATE.CommonSettingFolderName = "Roof Framing";
            var roof = new FramingCNCMarkingProviderV2(uiDoc).Provide();

            // Wall, floor, roof, in the order the providers were made.
            Assert.Equal(new[] { HostType.Wall, HostType.Floor, HostType.Roof }, new[] { wall.HostType, floor.HostType, roof.HostType });
            Assert.IsType<IntersectingBeamsCollectorByBoundingPlanesV1>(floor.IntersectingBeamsCollector);
            Assert.IsType<IntersectingBeamsCollectorByBoundingPlanesV2>(roof.IntersectingBeamsCollector);
            Assert.IsType<ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEnds>(roof.ConnectedBeamsCollector);
            Assert.IsType<ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes>(wall.ConnectedBeamsCollector);
            Assert.Same(_doc, wall.UiDoc.Document);
        }

        /// <summary>
        /// Wood members give their parameters as filters; steel members do not.
        /// </summary>
        [Fact]
        public void TheFiltersOfferedForCncMembersAreTheParametersOfTheWoodMembersOnly()
        {
            var wood = AddBeam(0, 0, 10);
            var steel = AddBeam(0, 5, 10);
            Change(() =>
            {
                // Only Pine gets the material class "Wood"; S235 keeps its default class.
                var pine = (Material)_doc.GetElement(Material.Create(_doc, "Pine"));
                pine.MaterialClass = "Wood";
                var s235 = Material.Create(_doc, "S235");
                wood.AddParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, "Structural Material", StorageType.ElementId, pine.Id);
                steel.AddParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, "Structural Material", StorageType.ElementId, s235);
                Text(wood, "Grade", "C24");
                Text(steel, "Coating", "Zinc");
                return 0;
            });

            // Parameters offered as filters for the frame elements.
            var filters = FramingAvailableFiltersCollector.CollectFrameElementAvailableFilters(new BrinoNo.ElementExtentions.DocumentContainer(_uiApp), false).Select(x => x.Name).ToList();

            Assert.Contains("Grade", filters);
            // Depth is offered though no test parameter named Depth was added.
            Assert.Contains("Depth", filters);
            // Coating is only on the steel member, so it is left out.
            Assert.DoesNotContain("Coating", filters);
            var distinct = FramingAvailableFiltersCollector.ConstructCncWoodBeamsFilter(true);
            // The filter built with true accepts the wood member the first time only and never the
            // steel one.
            Assert.Equal(new[] { true, false, false }, new Element[] { wood, wood, steel }.Select(distinct.Belongs));
        }
    }
}
