/*
 * Checks how ElementHost.GetObjectHost wraps different elements and measures them. Each test
 * builds a small model with walls, a floor slab and a grid, sometimes adding a beam or a pipe. It
 * then compares the host's length, width and height curves, centre, side planes, face hits and
 * nearby-element search with values worked out from that geometry. Elements the code does not
 * treat as hosts, such as the grid, get null.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Location = BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;
using BrinoNo.Revit.InsertExtensions.Model.Base;
using BrinoNo.Revit.InsertExtensions.Model.Hosts;
using Xunit;

namespace BrinoNo.Tests
{
    public class InsertExtensionsTests
    {
        /// <summary>
        /// A wall along X from 0 to 20 (1 ft thick, 10 ft tall), a wall meeting its end, a wall far
        /// away, and a floor slab 20 x 10 x 1 below them.
        /// </summary>
        private sealed class Model
        {
            public Document Doc = new Document();
            public Wall Wall, Meeting, Far;
            public Floor Floor;
            public Grid Grid;

            public Model()
            {
                using (var t = new Transaction(Doc, "model"))
                {
                    t.Start();
                    var wallType = Doc.AddElement(new WallType());
                    // A width of 1 ft makes each wall's faces lie half a foot either side of its
                    // line.
                    wallType.AddParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM, "Width", StorageType.Double, 1.0);
                    Wall AddWall(XYZ start, XYZ end)
                    {
                        var wall = Doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(start, end)) });
                        wall.SetTypeIdInternal(wallType.Id);
                        return wall;
                    }
                    Wall = AddWall(new XYZ(0, 0, 0), new XYZ(20, 0, 0));
                    Meeting = AddWall(new XYZ(20, 0, 0), new XYZ(20, 10, 0));
                    // This wall lies 50 ft away, far enough that a nearby-element search with zero
                    // tolerance should not find it.
                    Far = AddWall(new XYZ(0, 50, 0), new XYZ(20, 50, 0));
                    Floor = Doc.AddElement(new Floor());
                    Solid slab = Solid.CreateBox(new XYZ(0, 0, -1), new XYZ(20, 10, 0));
                    // The slab runs from z = -1 to z = 0 over 20 × 10 ft. Its faces are linked to
                    // the floor before the solid is added as the floor's geometry.
                    slab.SetReferences(Floor);
                    Floor.GeometryObjects.Add(slab);
                    Grid = Grid.Create(Doc, Line.CreateBound(new XYZ(5, -5, 0), new XYZ(5, 15, 0)));
                    t.Commit();
                }
            }
        }

        private static void AssertLine(Line line, XYZ start, XYZ end)
        {
            Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(start) && line.GetEndPoint(1).IsAlmostEqualTo(end),
                line.GetEndPoint(0) + " - " + line.GetEndPoint(1));
        }

        [Fact]
        public void WallHostIsFramedByItsLengthWidthAndHeightAndAnswersFromItsFaces()
        {
            var model = new Model();

            ElementHost host = ElementHost.GetObjectHost(model.Wall);

            Assert.IsType<WallHost>(host);
            AssertLine(host.LengthCurve, new XYZ(0, 0, 5), new XYZ(20, 0, 5));
            // The width curve crosses the wall at mid-length and mid-height, from y = -0.5 to y =
            // 0.5, which matches the 1 ft width.
            AssertLine(host.WidthCurve, new XYZ(10, -0.5, 5), new XYZ(10, 0.5, 5));
            AssertLine(host.HeightCurve, new XYZ(10, 0, 0), new XYZ(10, 0, 10));
            Assert.True(host.Center.IsAlmostEqualTo(new XYZ(10, 0, 5)));
            Assert.True(host.FacingDirection.IsAlmostEqualTo(XYZ.BasisY));
            AssertLine(host.RealLengthLocationLine, new XYZ(0, 0, 0), new XYZ(20, 0, 0));

            // The right side plane faces +Y and passes through the centre of the face at y = 0.5.
            Plane right = host.GetSidePlane(Location.Right);
            Assert.True(right.Normal.IsAlmostEqualTo(XYZ.BasisY) && right.Origin.IsAlmostEqualTo(new XYZ(10, 0.5, 5)));
            // A box-shaped wall has six side planes: two ends, two faces, the top and the bottom.
            Assert.Equal(6, host.GetSidePlanes().Count());

            Line searching = host.GetFaceSearchingLine(new XYZ(10, 0, 5), XYZ.BasisY);
            // A line searching from the centre along +Y hits the far face at y = 0.5.
            Assert.NotNull(host.GetFarestFace(searching, out XYZ hit));
            Assert.True(hit.IsAlmostEqualTo(new XYZ(10, 0.5, 5)));

            // With zero tolerance, only the wall that touches the end at (20,0) is found; the far
            // wall is not.
            Assert.Equal(new[] { model.Meeting.Id }, host.GetAroundElements(BuiltInCategory.OST_Walls, 0).ToArray());
            Assert.True(host.IsPointInsideHost(new XYZ(3, 0.2, 9)));
            // Half the thickness is 0.5, so y = 0.2 is inside the wall and y = 0.7 is outside.
            Assert.False(host.IsPointInsideHost(new XYZ(3, 0.7, 9)));
        }

        [Fact]
        public void FloorHostFacesUpAndRunsAlongItsLongestEdge()
        {
            var model = new Model();

            ElementHost host = ElementHost.GetObjectHost(model.Floor);

            Assert.IsType<FloorHost>(host);
            // The longest edge, 20 ft, becomes the length. The 1 ft slab thickness is reported as
            // Width, and the 10 ft span as Height, so the width curve points up.
            Assert.Equal(20, host.Length, 6);
            Assert.Equal(1, host.Width, 6);
            Assert.Equal(10, host.Height, 6);
            Assert.True(host.WidthCurve.Direction.IsAlmostEqualTo(XYZ.BasisZ));
            // The centre is the middle of the box, half a foot below the top of the slab.
            Assert.True(host.Center.IsAlmostEqualTo(new XYZ(10, 5, -0.5)));
        }

        [Fact]
        public void BeamAlongYHostRunsAlongItsLineAndFacesAcrossIt()
        {
            var model = new Model();
            var beam = TestUser.InTransaction(model.Doc, () =>
            {
                var instance = model.Doc.AddElement(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(new XYZ(0, 0, 10), new XYZ(0, 10, 10))) });
                instance.SetCategoryInternal(BuiltInCategory.OST_StructuralFraming);
                return instance;
            });

            ElementHost host = ElementHost.GetObjectHost(beam);

            AssertLine(host.LengthCurve, new XYZ(0, 0, 13.5), new XYZ(0, 10, 13.5));
            AssertLine(host.WidthCurve, new XYZ(0.5, 5, 13.5), new XYZ(-0.5, 5, 13.5));
            // The height curve runs from the beam line at z = 10 up to z = 17, so the length and
            // width curves sit at mid-height, z = 13.5. The width runs 1 ft across the line, from
            // +X to -X.
            AssertLine(host.HeightCurve, new XYZ(0, 5, 10), new XYZ(0, 5, 17));
        }

        [Fact]
        public void PipeHostIsFramedByItsLengthAndDiameter()
        {
            var model = new Model();
            var pipe = TestUser.InTransaction(model.Doc, () =>
            {
                var added = model.Doc.AddElement(new Pipe { Location = new LocationCurve(Line.CreateBound(new XYZ(0, 5, 9), new XYZ(20, 5, 9))) });
                // With a diameter of 0.5, the width and height curves span 0.25 either side of the
                // pipe axis at its midpoint (10, 5, 9).
                added.AddParameter(BuiltInParameter.INVALID, "Diameter", StorageType.Double, 0.5);
                return added;
            });

            ElementHost host = ElementHost.GetObjectHost(pipe);

            AssertLine(host.LengthCurve, new XYZ(0, 5, 9), new XYZ(20, 5, 9));
            AssertLine(host.WidthCurve, new XYZ(10, 4.75, 9), new XYZ(10, 5.25, 9));
            AssertLine(host.HeightCurve, new XYZ(10, 5, 8.75), new XYZ(10, 5, 9.25));
        }

        [Fact]
        public void ElementsThatHostNothingGetNoHost()
        {
            var model = new Model();

            Assert.Null(ElementHost.GetObjectHost(model.Grid));
        }
    }
}
