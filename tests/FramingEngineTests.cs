/*
 * Runs the wall framing tool against an in-memory document and checks what its commands leave
 * behind. The constructor builds a level, a 3D view, a three-layer wall type and plate and stud
 * family symbols. Helpers add walls and members and save a complete TotalFrame whose members carry
 * StudInfo. Interactive commands are driven by queuing picks on the static Selection.Picks before
 * calling them inside a transaction through Change; results are read back through FramePersistance
 * and member end points or parameters. Global state (XDG_CONFIG_HOME,
 * GLOBAL_STATE.FRAME_HOST_TYPE, the pick queue) is set per test instance and restored in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using BrinoNo.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using BrinoNo.Revit.FramingExtensions4D.Classes.Features.Numbering;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using BrinoNo.Revit.FramingExtensions4D.Frame;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using Xunit;
using Selection = Autodesk.Revit.UI.Selection.Selection;

namespace BrinoNo.Tests
{
    /// <summary>
    /// A project with a level, a 3D view, a wall type of three layers (the core 0.3 ft of 0.5 ft)
    /// and the framing families: plates (with the split lengthening and end slope parameters) and
    /// studs (with the bottom and top slope parameters). The tool is the wall framing tool.
    /// </summary>
    public class FramingEngineTests : IDisposable
    {
        /// <summary>
        /// Per-instance folder under the temp path, made unique by a GUID in its "N" form; the
        /// constructor points XDG_CONFIG_HOME at it and Dispose deletes it recursively if it was
        /// created.
        /// </summary>
        private readonly string _settings = Path.Combine(Path.GetTempPath(), "BrinoNoFramingTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured by a field initializer before the constructor overwrites the variable, so
        /// Dispose can put the previous value back; a null here removes the variable again.
        /// </summary>
        private readonly string _xdgConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly FrameHostType _hostType = GLOBAL_STATE.FRAME_HOST_TYPE;
        /// <summary>
        /// The single document every helper adds to and every command acts on; the constructor
        /// activates it so the UIDocument wraps this instance.
        /// </summary>
        private readonly Document _doc = new Document("Framing", "");
        private readonly UIDocument _uiDoc;
        private Level _level;
        private WallType _wallType;
        private FamilySymbol _plate;
        private FamilySymbol _stud;
        /// <summary>
        /// Material given only to the structural layer; the material test expects every frame
        /// member to end up with this id.
        /// </summary>
        private readonly ElementId _material = new ElementId(4242);

        public FramingEngineTests()
        {
            // Set before any settings are read, so ToolSettings calls in the tests see only this
            // instance's folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _settings);
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
            var application = new Autodesk.Revit.ApplicationServices.Application();
            // Activation must happen before ActiveUIDocument is read on the next line, otherwise
            // it would not refer to _doc.
            application.Activate(_doc);
            _uiDoc = new UIApplication(application).ActiveUIDocument;
            // Picks is static and shared across tests, so an entry left by an earlier test would
            // be taken as this test's first pick.
            Selection.Picks.Clear();
            // All setup elements are created in one transaction; Change needs a value from the
            // lambda, hence the return 0.
            Change(() =>
            {
                _level = Level.Create(_doc, 0);
                var view = _doc.AddElement(new View3D());
                _doc.ActiveView = view;
                _wallType = _doc.AddElement(new WallType());
                // Width 0.5 equals the layer total 0.1 + 0.3 + 0.1; the trim test relies on this
                // width to place the wall faces.
                _wallType.AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", StorageType.Double, 0.5);
                // Layer order is finish, structure, finish, so the structural layer has index 1,
                // which is the MainLayerIndex FrameWall gives each frame.
                _wallType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
                {
                    new CompoundStructureLayer(0.1, MaterialFunctionAssignment.Finish1, ElementId.InvalidElementId),
                    new CompoundStructureLayer(0.3, MaterialFunctionAssignment.Structure, _material),
                    new CompoundStructureLayer(0.1, MaterialFunctionAssignment.Finish2, ElementId.InvalidElementId)
                }));
                // Plates get the split lengthening and end slope parameters that the split and
                // trim commands write to.
                _plate = AddFamilySymbol("Plate", GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END,
                    GLOBAL_PARAMETERS.SLOPE_START, GLOBAL_PARAMETERS.SLOPE_END, GLOBAL_PARAMETERS.CUT_SLOPE_START, GLOBAL_PARAMETERS.CUT_SLOPE_END);
                // Only studs carry SIDING_NUMBER, which the numbering tests read; studs also get
                // the top and bottom slope parameters the extend test checks.
                _stud = AddFamilySymbol("Stud", GLOBAL_PARAMETERS.SLOPE_BOTTOM, GLOBAL_PARAMETERS.SLOPE_TOP, GLOBAL_PARAMETERS.CUT_SLOPE_START,
                    GLOBAL_PARAMETERS.CUT_SLOPE_END, GLOBAL_PARAMETERS.SIDING_NUMBER);
                return 0;
            });
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _xdgConfigHome);
            GLOBAL_STATE.FRAME_HOST_TYPE = _hostType;
            Selection.Picks.Clear();
            // The folder is only created once something persists settings, so the existence check
            // avoids an exception for tests that never do.
            if (Directory.Exists(_settings)) Directory.Delete(_settings, true);
        }

        /// <summary>
        /// Runs the lambda inside a transaction on _doc and returns its value; callers with no
        /// result return 0.
        /// </summary>
        private T Change<T>(Func<T> change) => TestUser.InTransaction(_doc, change);

        /// <summary>
        /// Creates a structural framing family with each named parameter as a length-typed double
        /// defaulting to 0.0, then an activated symbol of it; tests later read these names through
        /// LookupParameter on placed members.
        /// </summary>
        private FamilySymbol AddFamilySymbol(string name, params string[] instanceParameters)
        {
            var family = _doc.AddElement(new Family());
            family.SetNameInternal(name);
            family.SetCategoryInternal(BuiltInCategory.OST_StructuralFraming);
            foreach (string parameter in instanceParameters)
                family.InstanceParameters.Add(new FamilyXmlParameter(new ExternalDefinition(parameter, Guid.NewGuid(), SpecTypeId.Length, null), StorageType.Double, 0.0));
            var symbol = _doc.AddElement(new FamilySymbol { FamilyId = family.Id });
            symbol.SetNameInternal(name);
            symbol.SetCategoryInternal(BuiltInCategory.OST_StructuralFraming);
            // A symbol must be active before instances of it can be placed, which AddMember does
            // right away.
            symbol.Activate();
            return symbol;
        }

        /// <summary>
        /// Runs in its own transaction and gives the wall the three-layer type, so wall faces lie
        /// 0.25 ft either side of its location line.
        /// </summary>
        private Wall AddWall(XYZ start, XYZ end) => Change(() =>
        {
            var wall = _doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(start, end)), LevelId = _level.Id });
            wall.SetTypeIdInternal(_wallType.Id);
            return wall;
        });

        /// <summary>
        /// Opens no transaction of its own, so it must only be called from inside Change or
        /// FrameWall.
        /// </summary>
        private FamilyInstance AddMember(FamilySymbol type, XYZ start, XYZ end) =>
            _doc.Create.NewFamilyInstance(Line.CreateBound(start, end), type, _level, StructuralType.Beam);

        /// <summary>
        /// Wraps the line in a ProfileCurve whose FramingBeams refer to each member by UniqueId, in
        /// the order given; Member() uses that order as its index.
        /// </summary>
        private static ProfileCurve Curve(XYZ start, XYZ end, params FamilyInstance[] members) => new ProfileCurve(Line.CreateBound(start, end))
        {
            FramingBeamsMngr = { FramingBeams = members.Select(x => new FramingBeam { BeamUID = x.UniqueId }).ToList() }
        };

        /// <summary>
        /// Frames a wall along X from x0, 10 ft long: top plates at 8 ft (topPlates of them, each
        /// 0.1 ft over the last) and a top cover over them, a bottom plate, end studs at both ends
        /// and studs at 2, 4, 6 and 8 ft; every member knows its frame.
        /// </summary>
        private TotalFrame FrameWall(Wall wall, double y = 0, int topPlates = 1)
        {
            return Change(() =>
            {
                // FrameV uses the same three vectors the brace test passes to Refresh; the frame
                // runs along +X, matching the walls the tests build.
                var frame = new TotalFrame
                {
                    MainLayerIndex = 1,
                    CommonWallFrameInfo =
                    {
                        StartToEndDirection = new SerializableXYZ(XYZ.BasisX),
                        ToolsSettings = new ToolSettings(true),
                        FrameV = FrameVectorBase.Create(XYZ.BasisY.Negate(), XYZ.BasisX, XYZ.BasisZ)
                    }
                };
                // Plate i sits at z = 8 + 0.1 * i, so with topPlates = 2 the plates are at 8.0 and
                // 8.1 and the second is index 1 in one curve.
                var tops = Enumerable.Range(0, topPlates).Select(i => AddMember(_plate, new XYZ(0, y, 8 + 0.1 * i), new XYZ(10, y, 8 + 0.1 * i))).ToArray();
                // The top segment curve stays at z = 8 whatever the plate count; all top plates
                // hang off this one curve.
                frame.TopSegments.Add(new ProfileSegment { ProfileCurve = Curve(new XYZ(0, y, 8), new XYZ(10, y, 8), tops) });
                // The cover sits at 8.3, above the top plates, in its own segment so it can be
                // split separately.
                frame.TopCoverSegments.Add(new ProfileSegment { ProfileCurve = Curve(new XYZ(0, y, 8.3), new XYZ(10, y, 8.3), AddMember(_plate, new XYZ(0, y, 8.3), new XYZ(10, y, 8.3))) });
                frame.BottomSegments.Add(new BottomProfileSegment { ProfileCurve = Curve(XYZ.Zero, new XYZ(10, y, 0), AddMember(_plate, new XYZ(0, y, 0), new XYZ(10, y, 0))) });
                foreach (var side in new[] { FrameSide.Left, FrameSide.Right })
                {
                    // End studs are set 0.1 in from each wall end, inside the 0 to 10 span of the
                    // plates.
                    double x = side == FrameSide.Left ? 0.1 : 9.9;
                    frame.EndSegments.Add(new EndFrameSegment { Side = side, ProfileCurve = Curve(new XYZ(x, y, 0), new XYZ(x, y, 8), AddMember(_stud, new XYZ(x, y, 0), new XYZ(x, y, 8))) });
                }
                // All four intermediate studs go into a single Left group, in X order 2, 4, 6, 8;
                // tests index Segments by this order (Segments[1] is x = 4).
                var studs = new VerticalFrameSegmentGroup { Side = FrameSide.Left };
                foreach (double x in new[] { 2.0, 4.0, 6.0, 8.0 })
                    studs.Segments.Add(new VerticalFrameSegment { ProfileCurve = Curve(new XYZ(x, y, 0), new XYZ(x, y, 8), AddMember(_stud, new XYZ(x, y, 0), new XYZ(x, y, 8))) });
                frame.VerticalSegmentGroups.Add(studs);
                // Every member is stamped with the wall's UniqueId and the frame UID; the copy
                // test checks that the stamped FrameHostUID survives copying.
                foreach (FamilyInstance member in frame.GetAllFrameBeams(_doc, true, true))
                    new StudInfo { FrameHostUID = wall.UniqueId, FrameUID = frame.UID }.PersistOn(member);
                // Saved after stamping, so GetFrames(wall) later returns a frame whose members
                // already know it.
                FramePersistance.Save(wall, frame);
                return frame;
            });
        }

        /// <summary>
        /// Resolves a member through its stored UniqueId; index picks among several members of one
        /// curve, such as the second top plate.
        /// </summary>
        private FamilyInstance Member(ProfileCurve curve, int index = 0) => curve.FramingBeamsMngr.FramingBeams[index].GetBeam(_doc);

        /// <summary>
        /// Queues an element id and a picked point; commands take entries first in, first out, so
        /// tests queue picks in the order the command asks for them.
        /// </summary>
        private static void Pick(Element element, XYZ at) => Selection.Picks.Enqueue(Tuple.Create(element.Id, at));

        /// <summary>
        /// Reads the X of end 0 (start) or end 1 (end) of the member's location line; split and
        /// trim results are checked this way.
        /// </summary>
        private static double X(FamilyInstance member, int end) => ((LocationCurve)member.Location).Curve.GetEndPoint(end).X;

        private static double Parameter(Element element, string name) => element.LookupParameter(name).AsDouble();

        [Fact]
        public void SplitPlateAtStudSplitsItThereAndDeletingTheSplitsJoinsItAgain()
        {
            Wall wall = AddWall(XYZ.Zero, new XYZ(10, 0, 0));
            TotalFrame frame = FrameWall(wall);
            // Segments[1] is the stud at x = 4, which decides where the plate is cut.
            FamilyInstance stud = Member(frame.VerticalSegmentGroups[0].Segments[1].ProfileCurve);
            FamilyInstance plate = Member(frame.TopSegments[0].ProfileCurve);
            Pick(stud, new XYZ(4, 0, 4));
            // The plate is picked at x = 5, away from the stud; the cut still lands at x = 4, so
            // the cut position comes from the stud, not the pick.
            Pick(plate, new XYZ(5, 0, 8));

            Result split = Change(() => BrinoNo.Revit.FramingExtensions4D.Classes.Split.TopBottomPlateSplitManager.PromptToSplitTopBottomPlate(_uiDoc));

            Assert.Equal(Result.Succeeded, split);
            // The frame is re-read from the wall so the assertions see what the command persisted,
            // not the in-memory object.
            TotalFrame saved = FramePersistance.GetFrames(wall).Single();
            var pieces = saved.TopSegments[0].ProfileCurve.FramingBeamsMngr.FramingBeams[0].GetBeamAndSplittedBeams(_doc);
            Assert.Equal(new[] { 0.0, 4.0 }, pieces.Select(x => Math.Round(X(x, 0), 6)));
            Assert.Equal(new[] { 4.0, 10.0 }, pieces.Select(x => Math.Round(X(x, 1), 6)));
            // The original element keeps the 0 to 4 start piece; the 4 to 10 piece is a new
            // element of the same plate type.
            Assert.Equal(plate.Id, pieces[0].Id);
            Assert.Equal(_plate.Id, pieces[1].GetTypeId());
            SegmentSplitInfo info = saved.SplitsOfFrame.Splits.Single();
            // The recorded split says it was on the top and names the stud that drove it, which is
            // what deleting the split later uses.
            Assert.True(info.GetSettingBool(SettingsConstants.SplitTop));
            Assert.Equal(stud.UniqueId, info.GetSetting(SettingsConstants.SplitingStudUID));
            Assert.Single(saved.BottomSegments[0].GetAllBeams(_doc));
            Assert.Single(saved.TopCoverSegments[0].GetAllBeams(_doc));

            // The delete command works from the current selection, here just the wall.
            _uiDoc.Selection.SetElementIds(new[] { wall.Id });
            Result unsplit = Change(() => BrinoNo.Revit.FramingExtensions4D.Classes.Split.TopBottomPlateSplitManager.PromtToDeleteSplits(_uiDoc));

            Assert.Equal(Result.Succeeded, unsplit);
            // Deleting the split removes the added piece and stretches the original plate back to
            // its full end at x = 10.
            Assert.Null(_doc.GetElement(pieces[1].Id));
            Assert.Equal(10.0, X(plate, 1), 6);
            Assert.Empty(FramePersistance.GetFrames(wall).Single().SplitsOfFrame.Splits);
        }

        [Fact]
        public void SplitsAreMadeOnTheOnePlateOrCoverPicked()
        {
            Wall wall = AddWall(XYZ.Zero, new XYZ(10, 0, 0));
            // Two top plates at z 8.0 and 8.1, plus the cover at 8.3.
            TotalFrame frame = FrameWall(wall, 0, 2);
            var studs = frame.VerticalSegmentGroups[0].Segments;
            FamilyInstance cover = Member(frame.TopCoverSegments[0].ProfileCurve);
            FamilyInstance second = Member(frame.TopSegments[0].ProfileCurve, 1);
            // studs[2] is the stud at x = 6; the cover is picked at x = 1, so only the cover is
            // cut there.
            Pick(Member(studs[2].ProfileCurve), new XYZ(6, 0, 4));
            Pick(cover, new XYZ(1, 0, 8.3));
            Change(() => BrinoNo.Revit.FramingExtensions4D.Classes.Split.TopBottomPlateSplitManager.PromptToSplitTopBottomPlate(_uiDoc));
            // studs[1] at x = 4 with the second top plate picked at z 8.1; the first top plate is
            // never picked.
            Pick(Member(studs[1].ProfileCurve), new XYZ(4, 0, 4));
            Pick(second, new XYZ(1, 0, 8.1));
            Change(() => BrinoNo.Revit.FramingExtensions4D.Classes.Split.TopBottomPlateSplitManager.PromptToSplitTopBottomPlate(_uiDoc));

            TotalFrame saved = FramePersistance.GetFrames(wall).Single();
            var plates = saved.TopSegments[0].ProfileCurve.FramingBeamsMngr.FramingBeams.Select(x => x.GetBeamAndSplittedBeams(_doc)).ToList();
            // Only picked members are split: the first top plate stays one piece, the second ends
            // at 4 and 10, the cover at 6 and 10.
            Assert.Single(plates[0]);
            Assert.Equal(new[] { 4.0, 10.0 }, plates[1].Select(x => Math.Round(X(x, 1), 6)));
            Assert.Equal(new[] { 6.0, 10.0 }, saved.TopCoverSegments[0].GetAllBeams(_doc).Select(x => Math.Round(X(x, 1), 6)));
            // Splits are kept in the order made: the cover split records PlateNumber 2, the second
            // top plate split records 1.
            Assert.Equal(new[] { 2, 1 }, saved.SplitsOfFrame.Splits.Select(x => x.GetSettingInt(SettingsConstants.PlateNumber)));
        }

        [Fact]
        public void DeletingSplitsJoinsThePlatesOfEverySelectedWall()
        {
            var walls = new[] { AddWall(XYZ.Zero, new XYZ(10, 0, 0)), AddWall(new XYZ(0, 20, 0), new XYZ(10, 20, 0)) };
            var plates = new List<FamilyInstance>();
            for (int i = 0; i < 2; i++)
            {
                // Wall i lies on y = i * 20, so each frame's members lie on their own wall line
                // and picks use the same y.
                TotalFrame frame = FrameWall(walls[i], i * 20);
                plates.Add(Member(frame.TopSegments[0].ProfileCurve));
                // Segments[0] is the stud at x = 2, so each top plate is cut to end at 2, as the
                // assertion after the loop checks.
                Pick(Member(frame.VerticalSegmentGroups[0].Segments[0].ProfileCurve), new XYZ(2, i * 20, 4));
                Pick(plates[i], new XYZ(5, i * 20, 8));
                Change(() => BrinoNo.Revit.FramingExtensions4D.Classes.Split.TopBottomPlateSplitManager.PromptToSplitTopBottomPlate(_uiDoc));
            }
            Assert.All(plates, x => Assert.Equal(2.0, X(x, 1), 6));

            // Both walls are selected at once; one call must undo the splits of every selected
            // wall.
            _uiDoc.Selection.SetElementIds(walls.Select(x => x.Id).ToList());
            Result result = Change(() => BrinoNo.Revit.FramingExtensions4D.Classes.Split.TopBottomPlateSplitManager.PromtToDeleteSplits(_uiDoc));

            Assert.Equal(Result.Succeeded, result);
            Assert.All(plates, x => Assert.Equal(10.0, X(x, 1), 6));
            Assert.All(walls, x => Assert.Empty(FramePersistance.GetFrames(x).Single().SplitsOfFrame.Splits));
        }

        [Fact]
        public void TrimExtendMovesThePickedEndOfEachMemberOntoTheFaceAndTheMembersThereCutIt()
        {
            // The wall runs along Y at x = 8 and is 0.5 thick, so its face towards the members is
            // at 8 - 0.25 = 7.75.
            Wall wall = AddWall(new XYZ(8, 0, 0), new XYZ(8, 10, 0));
            // beam stops short of the face at x 6, shortened runs through the wall to x 9, and
            // crossing runs along Y in the face plane at x 7.75.
            var (beam, shortened, crossing) = Change(() => (AddMember(_plate, new XYZ(0, 5, 3), new XYZ(6, 5, 3)),
                AddMember(_plate, new XYZ(0, 7, 3), new XYZ(9, 7, 3)), AddMember(_plate, new XYZ(7.75, 0, 3), new XYZ(7.75, 10, 3))));
            // The wall is picked first and gives the target face at x 7.75.
            Pick(wall, new XYZ(7.75, 5, 3));
            // Picked near x 5.5, close to its end at 6, so end 1 is the one moved; the start at 0
            // must stay.
            Pick(beam, new XYZ(5.5, 5, 3));
            // Picked at x 8.5, near its end at 9, so that end is pulled back onto the face.
            Pick(shortened, new XYZ(8.5, 7, 3));
            // A null entry follows the members, after which the command returns.
            Selection.Picks.Enqueue(null);

            Result result = Change(() => new BrinoNo.Revit.FramingExtensions4D.Classes.TrimExtend.TrimExtendToFace(_uiDoc).PromptToTrim());

            Assert.Equal(Result.Succeeded, result);
            // beam is extended from 6 to 7.75 and shortened cut back from 9 to 7.75; both starts
            // stay at 0.
            Assert.Equal(new[] { 0.0, 7.75 }, new[] { X(beam, 0), X(beam, 1) });
            Assert.Equal(new[] { 0.0, 7.75 }, new[] { X(shortened, 0), X(shortened, 1) });
            // The member lying in the face at x 7.75 becomes a cutting solid of the extended beam.
            Assert.Contains(crossing.Id, SolidSolidCutUtils.GetCuttingSolids(beam));
            // Join is disallowed at the moved end, and SLOPE_END stays 0 because the face is
            // square to the beam.
            Assert.False(StructuralFramingUtils.IsJoinAllowedAtEnd(beam, 1));
            Assert.Equal(0.0, Parameter(beam, GLOBAL_PARAMETERS.SLOPE_END), 9);
        }

        [Fact]
        public void StudExtendedToASlopedFaceGetsItsTopCutAngleAndStaysPinned()
        {
            Wall wall = AddWall(XYZ.Zero, new XYZ(10, 0, 0));
            TotalFrame frame = FrameWall(wall);
            FamilyInstance stud = Member(frame.VerticalSegmentGroups[0].Segments[1].ProfileCurve);
            // The rafter rises 5 over 10, a slope of 0.5; at x = 4 its line is at z = 10 + 0.5 * 4
            // = 12.
            FamilyInstance rafter = Change(() => AddMember(_plate, new XYZ(0, 0, 10), new XYZ(10, 0, 15)));
            Pick(rafter, new XYZ(4, 0, 12));
            // The stud at x = 4 runs 0 to 8 and is picked at z 7, near its top, so end 1 is
            // extended.
            Pick(stud, new XYZ(4, 0, 7));
            Selection.Picks.Enqueue(null);

            Change(() => new BrinoNo.Revit.FramingExtensions4D.Classes.TrimExtend.TrimExtendToFace(_uiDoc).PromptToTrim());

            // The stud's top moves from 8 up to the rafter line at z 12.
            Assert.Equal(12.0, ((LocationCurve)stud.Location).Curve.GetEndPoint(1).Z, 6);
            // Both top slope parameters equal atan(0.5), the rafter's angle; only the magnitude is
            // checked since the sign depends on direction.
            Assert.Equal(Math.Atan(0.5), Math.Abs(Parameter(stud, GLOBAL_PARAMETERS.SLOPE_TOP)), 6);
            Assert.Equal(Math.Atan(0.5), Math.Abs(Parameter(stud, GLOBAL_PARAMETERS.CUT_SLOPE_END)), 6);
            Assert.True(stud.Pinned);
        }

        [Fact]
        public void ToolSettingsAreKeptInTheirFileAndPushedIntoTheStaticsAndTheProject()
        {
            // SetSettingsToStaticFields changes this static, so its value is saved here and
            // restored in finally to keep other tests unaffected.
            bool layerJoinerSetting = BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.IConnectingLayerInfoFactory.UseNewLayerByPriorityDetection;
            try
            {
                var defaults = ToolSettings.GetConfig();
                // Default maximum timber length as stored in feet; the minimal cripple and stud
                // cut lengths share one default.
                Assert.Equal(19.6850394, defaults.MaximumLegthOfTimber.Value, 6);
                Assert.Equal(defaults.MinimalCripleCutLength, defaults.MinimalStudCutLength);
                defaults.MaximumLegthOfTimber = 12;
                defaults.CutFacesFroSolidSolidCut = true;
                defaults.AddVirtualExternalLayerToFrameHostLink = true;
                // Persist writes to the settings folder set up for this instance; GetConfig then
                // builds a new object from it, so 12 proves the round trip.
                defaults.Persist();

                var read = ToolSettings.GetConfig();
                Assert.Equal(12, read.MaximumLegthOfTimber.Value, 6);
                // Pushes settings into statics, project settings and updater registration; it runs
                // inside a transaction because it writes to the project.
                Change(() => { read.SetSettingsToStaticFields(_doc); return 0; });

                // CutFacesFroSolidSolidCut = true ends up in CutUtils.CUT_SPLIT_FACES.
                Assert.True(BrinoNo.ElementUtils.CutUtils.CutUtils.CUT_SPLIT_FACES);
                Assert.False(BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.IConnectingLayerInfoFactory.UseNewLayerByPriorityDetection);
                Assert.Equal(read.UseShortUpdateWerePossible, GLOBAL_SETTINGS.UseShortUpdateWerePossible);
                // Applying the settings registers the frame-copy updater for this add-in, which
                // the copy test depends on.
                Assert.True(UpdaterRegistry.IsUpdaterRegistered(new BrinoNo.Revit.FramingExtensions4D.Classes.Analysis.FrameCopy.FrameCopyTriggerUpdater(_doc.Application.ActiveAddInId).GetUpdaterId()));
                Assert.True(BrinoNo.CompoundStructureExtensions.Utilities.HostObjectProfileUtilities.AddVirtualExternalLayerToExternalWalls);

                // A new settings object asking for false comes back true after being applied,
                // matching the project setting the previous apply stored.
                var other = new ToolSettings(true) { AddVirtualExternalLayerToFrameHostLink = false };
                Change(() => { other.SetSettingsToStaticFields(_doc); return 0; });
                Assert.True(other.AddVirtualExternalLayerToFrameHostLink);
                Assert.True(new ProjectVirtualLayerSettingsManager(_doc).Get(other).AddVirtualExternalLayerToExternalWalls);
            }
            finally
            {
                BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis.IConnectingLayerInfoFactory.UseNewLayerByPriorityDetection = layerJoinerSetting;
            }
        }

        [Fact]
        public void ACopiedFramedWallIsLeftWithoutTheOriginalsFramesWhichKeepsItsOwn()
        {
            // Applied first so the frame-copy updater is registered before the wall and stud are
            // copied.
            Change(() => { new ToolSettings(true) { UseOldLayerJoiner = false }.SetSettingsToStaticFields(_doc); return 0; });
            Wall wall = AddWall(XYZ.Zero, new XYZ(10, 0, 0));
            TotalFrame frame = FrameWall(wall);
            FamilyInstance stud = Member(frame.VerticalSegmentGroups[0].Segments[0].ProfileCurve);

            // The copies are read back in the order of the ids passed in: copies[0] is the wall
            // copy and copies[1] the stud copy.
            List<Element> copies = Change(() => ElementTransformUtils.CopyElements(_doc, new[] { wall.Id, stud.Id }, _doc, Transform.CreateTranslation(new XYZ(0, 5, 0)), null))
                .Select(_doc.GetElement).ToList();

            // The copied wall has no frames, while the copied stud still names the original wall,
            // and the original keeps its frame UID.
            Assert.Empty(FramePersistance.GetFrames(copies[0]));
            Assert.Equal(wall.UniqueId, StudInfo.GetStudInfoFromElement(copies[1]).FrameHostUID);
            Assert.Equal(frame.UID, FramePersistance.GetFrames(wall).Single().UID);
        }

        [Fact]
        public void OldEndAndTJoinLayoutsAreMigratedToCustomJoinsOfTheSameMembers()
        {
            // Built purely in memory; the migration needs no document or transaction.
            var frame = new TotalFrame { DefaultFrameInfo = new FrameConfigurationInfo() };
            var stud = new CommonTypeInfoBase { TypeName = "Stud", Width = 0.15 };
            // Left end: type _3YSD0X with side stud offset 0.5; it becomes two custom items with
            // counts 1 and 2, the second spaced 0.5.
            frame.EndSegments.Add(new EndFrameSegment { Side = FrameSide.Left, EndType = FrameEndType._3YSD0X, ConnectionConfig = { TypeName = "King", SideStudOffset = 0.5, NonRotatableType = stud } });
            // Right end: type _2YSD1XEA becomes three items with only the middle one rotated; that
            // item uses the non-rotatable type and sits outside near the connected wall.
            frame.EndSegments.Add(new EndFrameSegment { Side = FrameSide.Right, EndType = FrameEndType._2YSD1XEA, ConnectionConfig = { TypeName = "King", SideStudOffset = 0.4, NonRotatableType = stud } });
            // The T join becomes three items positioned on external side 1, external side 2 and
            // the centre, in that order.
            frame.TJoinsManger.TJoins.Add(new TJoinInfo { JoinType = TJoinType.T2YE1XSA, ConnectionConfig = { TypeName = "King", NonRotatableType = stud } });
            // Frame defaults are migrated too: the default L join becomes one item spaced 0.3, and
            // the default T join type becomes custom even though it was never set.
            frame.DefaultFrameInfo.DefaultWallFrame.LJoinType = FrameEndType._1YSD0X;
            frame.DefaultFrameInfo.DefaultWallFrame.LJoinConnectionConfig.SideStudOffset = 0.3;

            new MigrateFrameEndsAndTToCustomJoins().Migrate(frame);

            var left = frame.GetLeftEndFrameSegment();
            Assert.Equal(FrameEndType._CustomJoin, left.EndType);
            Assert.Equal(FrameEndType._CustomJoin, left.ConnectionConfig.ConnectionJoinType);
            Assert.Equal(new[] { 1, 2 }, left.ConnectionConfig.CustomConnection.Definition.Items.Select(x => x.JoinItemDefinition.Count));
            Assert.Equal(0.5, left.ConnectionConfig.CustomConnection.Definition.Items[1].JoinItemDefinition.Spacing);
            var right = frame.GetRightEndFrameSegment().ConnectionConfig.CustomConnection.Definition.Items;
            Assert.Equal(new[] { false, true, false }, right.Select(x => x.JoinItemDefinition.Rotate90));
            Assert.Equal("Stud", right[1].TypeDefinition.TypeName);
            Assert.Equal(JoinItemRotatedPositionType.OutsideNearConnectedWall, right[1].JoinItemDefinition.RotatedPosition);
            var t = frame.TJoinsManger.TJoins[0];
            Assert.Equal(TJoinType._CustomJoin, t.JoinType);
            Assert.Equal(new[] { JoinItemPossition.ExternalSide1, JoinItemPossition.ExternalSide2, JoinItemPossition.Center },
                t.ConnectionConfig.CustomConnection.Definition.Items.Select(x => x.JoinItemDefinition.Position).ToArray());
            var defaults = frame.DefaultFrameInfo.DefaultWallFrame;
            Assert.Equal(FrameEndType._CustomJoin, defaults.LJoinType);
            Assert.Equal(0.3, defaults.LJoinConnectionConfig.CustomConnection.Definition.Items.Single().JoinItemDefinition.Spacing);
            Assert.Equal(TJoinType._CustomJoin, defaults.TJoinType);
        }

        [Fact]
        public void OldCrippleSettingsOfOpeningsBecomeCrippleBlocksOfTheirOwn()
        {
            // The frame's stud block has a named configuration with one item of count 2; migrated
            // cripple blocks take their definition from it.
            var studBlock = new CustomConnectionBase { Definition = { ConfigurationName = "Stud block", Items = { new CustomJoinItemWithType { JoinItemDefinition = { Count = 2 } } } } };
            var frame = new TotalFrame { StudBlock = studBlock };
            // Top cripples: count 3, spacing 1.3; bottom: count 2 and rotated 180. The joined
            // opening inside has no settings of its own.
            var opening = new FrameOpening
            {
                OpeningSettings = { TopCrippleStudCount = 3, TopCrippleStudSpacing = 1.3, Rotate180BottomCripple = true, BottomCrippleStudCount = 2 },
                JoinedOpening = new JoinedFrameOpening { OpeningsInJoin = { new FrameOpening() } }
            };
            frame.FrameOpenings.Add(opening);

            MigrateTopBottomCripplesToCustomJoins.Migrate(frame);

            var top = opening.OpeningSettings.TopCrippleBlock;
            Assert.Equal(3, top.Settings.StudCount);
            Assert.Equal(1.3, top.Settings.Spacing);
            Assert.True(opening.OpeningSettings.BottomCrippleBlock.Settings.Rotate180First);
            Assert.Equal("Stud block", top.CustomConnection.Definition.ConfigurationName);
            // Each block gets its own copy of the stud block, so editing one block's connection
            // cannot change the stud block or the other block.
            Assert.NotSame(studBlock, top.CustomConnection);
            Assert.NotSame(top.CustomConnection, opening.OpeningSettings.BottomCrippleBlock.CustomConnection);
            // Openings inside a joined opening are migrated as well.
            Assert.NotNull(opening.JoinedOpening.OpeningsInJoin[0].OpeningSettings.TopCrippleBlock);
            top.Settings.StudCount = 5;
            // Running the migration again leaves an already migrated block as it is, so the edited
            // count of 5 survives.
            MigrateTopBottomCripplesToCustomJoins.Migrate(frame);
            Assert.Equal(5, opening.OpeningSettings.TopCrippleBlock.Settings.StudCount);
        }

        [Fact]
        public void FourSidedBraceGroupKeepsItsSidesBetweenItsPlatesAndRemovesItsBraces()
        {
            // Both side studs run from z -1 to 9, past the plates at 0 and 8; the brace runs
            // diagonally from (2, 0, 0) to (6, 0, 8).
            var (left, right, bottom, top, brace) = Change(() => (AddMember(_stud, new XYZ(2, 0, -1), new XYZ(2, 0, 9)), AddMember(_stud, new XYZ(6, 0, -1), new XYZ(6, 0, 9)),
                AddMember(_plate, XYZ.Zero, new XYZ(10, 0, 0)), AddMember(_plate, new XYZ(0, 0, 8), new XYZ(10, 0, 8)), AddMember(_stud, new XYZ(2, 0, 0), new XYZ(6, 0, 8))));
            var boundary = new FourSidesBraceGroupBoundary(left, right, bottom, top);
            var item = new BraceGroupItem(Line.CreateBound(new XYZ(2, 0, 0), new XYZ(6, 0, 8)), 1, FrameSide.Left, BraceAddPossiton.ToCenter, false);
            item.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { BeamUID = brace.UniqueId });
            var group = new BraceGroup(new BraceGroupSettings(), boundary) { Items = { item } };

            // Refresh clips each side line to the span between the plates, giving 0 to 8 for both
            // sides.
            boundary.Refresh(_doc, FrameVectorBase.Create(XYZ.BasisY.Negate(), XYZ.BasisX, XYZ.BasisZ));

            Assert.Equal(new[] { 0.0, 8.0 }, new[] { boundary.Boundary1.SegmentLine.GetEndPoint(0).Z, boundary.Boundary1.SegmentLine.GetEndPoint(1).Z });
            Assert.Equal(new[] { 0.0, 8.0 }, new[] { boundary.Boundary2.SegmentLine.GetEndPoint(0).Z, boundary.Boundary2.SegmentLine.GetEndPoint(1).Z });
            Assert.Equal(new[] { brace.Id }, group.GetAllBeams(_doc).Select(x => x.Id));
            Assert.True(group.IsValid(_doc));
            // Removing the group's beams deletes the brace element, and deleting a side stud makes
            // the group invalid.
            Change(() => { group.RemoveAllBeams(_doc); _doc.Delete(right.Id); return 0; });
            Assert.Null(_doc.GetElement(brace.Id));
            Assert.False(group.IsValid(_doc));
        }

        [Fact]
        public void BraceSpacingFollowsItsSpacingType()
        {
            var settings = new BraceGroupSettings { Spacing = 2 };
            // Default spacing type with Spacing 2: an input of 5 gives 5/3, the width of 3 equal
            // parts no wider than 2; 1.5 is already below 2 and comes back unchanged.
            Assert.Equal(5.0 / 3, settings.GetSpacing(5, 2, 0), 9);
            Assert.Equal(1.5, settings.GetSpacing(1.5, 2, 0), 9);
            settings.SpacingType = BraceGroupSpacingType.FixedNumberCalculatedSpacing;
            settings.FixedCount = 4;
            // With FixedNumberCalculatedSpacing and FixedCount 4, 5 gives 1.25, which equals 5 /
            // 4.
            Assert.Equal(1.25, settings.GetSpacing(5, 2, 0), 9);
            settings.SpacingType = BraceGroupSpacingType.FixedAngle;
            settings.Offset = 0.25;
            // FixedAngle with Offset 0.25 gives 2.25 for the same inputs.
            Assert.Equal(2.25, settings.GetSpacing(5, 2, 0), 9);
            settings.RotateBySlope = false;
            settings.SpacingType = BraceGroupSpacingType.FixedSpacing;
            // With RotateBySlope false and an angle of π/3, the spacing 2 is divided by cos(π/3) =
            // 0.5, giving 4.
            Assert.Equal(2 / Math.Cos(Math.PI / 3), settings.GetSpacing(5, 2, Math.PI / 3), 9);
        }

        [Fact]
        public void EndConnectionSplitSettingsGiveEachPlateItsOwnCopyAndFollowTheLayoutsItems()
        {
            // One end connection says split at stud 2 and cut the end by the connection angle; the
            // settings object hands each plate its own split data from it.
            var end = new RotatableConnectionBase { FrameJoinSpitInfo = new FrameJoinSplitData { Split = true, StudNumber = 2, CutEndByConnectionAngle = true } };
            var settings = new TopAndBottomPlateSplitShortenSettings(end);
            // Only the top plate's copy is set to stud 0, which turns its split off while the
            // bottom plate and pad stay active, showing the copies are independent.
            settings.TopPlate.PlateSplitData[0].StudNumber = 0;

            Assert.True(settings.CutEndByConnectionAngle);
            Assert.False(settings.TopPlate.HasActiveSplits());
            Assert.True(settings.BottomPlate.HasActiveSplits());
            Assert.True(settings.BottomPad.HasActiveSplits());
            Assert.False(settings.HasAnyActiveShorten());
            // Synch with a three-item layout resizes the cover's split data to three entries, each
            // starting from the connection's Split = true.
            settings.TopCover.Synch(new CustomConnectionBase { Definition = { Items = { new CustomJoinItemWithType(), new CustomJoinItemWithType(), new CustomJoinItemWithType() } } });
            Assert.Equal(3, settings.TopCover.PlateSplitData.Count);
            Assert.True(settings.TopCover.PlateSplitData[0].Split);
        }

        [Fact]
        public void VerticalMembersAreNumberedAlongTheFrameAndEndMembersFromTheirEnds()
        {
            Wall wall = AddWall(XYZ.Zero, new XYZ(10, 0, 0));
            TotalFrame frame = FrameWall(wall);
            // A cripple at x 5 between the studs at 4 and 6 is added to an opening inside a
            // transaction, since AddMember needs one.
            FamilyInstance cripple = Change(() =>
            {
                var member = AddMember(_stud, new XYZ(5, 0, 7), new XYZ(5, 0, 8));
                frame.FrameOpenings.Add(new FrameOpening { TopCripples = { new VerticalFrameSegment { ProfileCurve = Curve(new XYZ(5, 0, 7), new XYZ(5, 0, 8), member) } } });
                return member;
            });

            Change(() => { new VerticalElementNumbering().SortVerticalElements(frame, _doc); return 0; });

            var studs = frame.VerticalSegmentGroups[0].Segments.Select(x => Member(x.ProfileCurve)).ToList();
            // Numbers run along X over studs and cripples together: studs at 2 and 4 get 1 and 2,
            // the cripple at 5 gets 3, studs at 6 and 8 get 4 and 5.
            Assert.Equal(new[] { 1.0, 2.0, 4.0, 5.0 }, studs.Select(x => Parameter(x, GLOBAL_PARAMETERS.SIDING_NUMBER)));
            Assert.Equal(3.0, Parameter(cripple, GLOBAL_PARAMETERS.SIDING_NUMBER));
            // End studs are numbered 1 on their own, apart from the run of intermediate members.
            Assert.All(frame.EndSegments, x => Assert.Equal(1.0, Parameter(Member(x.ProfileCurve), GLOBAL_PARAMETERS.SIDING_NUMBER)));
        }

        [Fact]
        public void WithSpecialNumberingAndStudsSpacedFromBothEndsEachSideIsNumberedFromItsOwnEnd()
        {
            Wall wall = AddWall(XYZ.Zero, new XYZ(10, 0, 0));
            TotalFrame frame = FrameWall(wall);
            var left = frame.VerticalSegmentGroups[0];
            // Skip(2).ToList copies the studs at 6 and 8 into a Right group before RemoveRange
            // takes them out of the Left group; reversing the lines would leave the Right group
            // empty.
            frame.VerticalSegmentGroups.Add(new VerticalFrameSegmentGroup { Side = FrameSide.Right, Segments = left.Segments.Skip(2).ToList() });
            left.Segments.RemoveRange(2, 2);
            frame.CommonWallFrameInfo.ToolsSettings.SpecialStudNumbering = true;
            frame.CommonWallFrameInfo.StudSpacingType = Config.SpacingType.Both;

            Change(() => { new VerticalElementNumbering().SortVerticalElements(frame, _doc); return 0; });

            var studs = frame.VerticalSegmentGroups.SelectMany(x => x.Segments).Select(x => Member(x.ProfileCurve)).ToList();
            // Each side counts from its own end, where the end stud is 1: left gives x 2 → 2 and x
            // 4 → 3, right gives x 8 → 2 and x 6 → 3, listed left then right as 2, 3, 3, 2.
            Assert.Equal(new[] { 2.0, 3.0, 3.0, 2.0 }, studs.Select(x => Parameter(x, GLOBAL_PARAMETERS.SIDING_NUMBER)));
            Assert.All(frame.EndSegments, x => Assert.Equal(1.0, Parameter(Member(x.ProfileCurve), GLOBAL_PARAMETERS.SIDING_NUMBER)));
        }

        [Fact]
        public void FrameRulesGiveMembersTheLayersMaterialAndDeleteTheCripplesARidgeRunsThrough()
        {
            Wall wall = AddWall(XYZ.Zero, new XYZ(10, 0, 0));
            FrameWall(wall);
            // The saved frame is re-read so the rules run on the persisted frame, not the object
            // FrameWall returned.
            TotalFrame frame = FramePersistance.GetFrames(wall).Single();
            // Cripples at x 3 and x 5 run from z 7 to 8; the ridge runs along Y at x 5 and z 7.5,
            // so it passes through the x 5 cripple only.
            var (kept, crossed, ridge) = Change(() => (AddMember(_stud, new XYZ(3, 0, 7), new XYZ(3, 0, 8)), AddMember(_stud, new XYZ(5, 0, 7), new XYZ(5, 0, 8)),
                AddMember(_plate, new XYZ(5, -1, 7.5), new XYZ(5, 1, 7.5))));
            frame.FrameOpenings.Add(new FrameOpening { TopCripples = { new VerticalFrameSegment { ProfileCurve = Curve(new XYZ(3, 0, 7), new XYZ(3, 0, 8), kept) },
                new VerticalFrameSegment { ProfileCurve = Curve(new XYZ(5, 0, 7), new XYZ(5, 0, 8), crossed) } } });
            var members = frame.GetAllFrameBeams(_doc, true, false);
            // ToList forces the lazy Select to run, so the structural material parameter is really
            // added to each member inside the transaction.
            Change(() => members.Select(x => x.AddParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, "Structural Material", StorageType.ElementId, ElementId.InvalidElementId)).ToList());
            var manager = new BrinoNo.Revit.FramingExtensions4D.Classes.Framing.WallFramingManager(new FramingHost(wall) { ParentHost = wall }, frame);
            // Both globals are switched on only for this call and reset in finally, so other tests
            // see the default values even if this one fails.
            GLOBAL_SETTINGS.CopyMaterialFromLayerToElements = true;
            BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.OpeningUpdater.OverlayManagerSingelton = new BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.OpeningsOverlayManager(manager);
            try
            {
                Change(() =>
                {
                    new BrinoNo.Revit.FramingExtensions4D.Classes.Features.Materials.LayerMaterialToElements(manager).CopyMaterialToAllElements();
                    // The ridge crossing the cripple at x 5 deletes that member and empties its
                    // segment; the cripple at x 3 is left in place.
                    new BrinoNo.Revit.FramingExtensions4D.Classes.Features.DeleteTopBottomCrippleIfIntersectsRidge().Delete(new[] { ridge });
                    return 0;
                });
            }
            finally
            {
                GLOBAL_SETTINGS.CopyMaterialFromLayerToElements = false;
                BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.OpeningUpdater.OverlayManagerSingelton = null;
            }

            // Every member ends up with the structural layer's material, the layer at
            // MainLayerIndex 1.
            Assert.All(members, x => Assert.Equal(_material, x.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM).AsElementId()));
            Assert.Null(_doc.GetElement(crossed.Id));
            Assert.NotNull(_doc.GetElement(kept.Id));
            Assert.Empty(frame.FrameOpenings[0].TopCripples[1].GetAllBeams(_doc));
        }
    }
}
