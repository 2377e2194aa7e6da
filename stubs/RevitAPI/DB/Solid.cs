// Stand-in for Revit's Autodesk.Revit.DB.Solid: a closed polyhedron of planar faces that share their edges.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        internal Solid(IEnumerable<PlanarFace> faces)
        {
            var edges = new List<Edge>();
            foreach (PlanarFace face in faces)
            {
                EdgeArray loop = face.EdgeLoops[0];
                for (int i = 0; i < loop.Size; i++)
                {
                    Curve c = loop[i].AsCurve();
                    Edge shared = edges.FirstOrDefault(e => e.HasEnds(c.GetEndPoint(0), c.GetEndPoint(1)));
                    if (shared == null)
                    {
                        edges.Add(loop[i]);
                    }
                    else
                    {
                        loop[i] = shared;
                    }
                }
                Faces.Append(face);
            }
            foreach (Edge edge in edges) Edges.Append(edge);
        }

        public FaceArray Faces { get; } = new FaceArray();

        public EdgeArray Edges { get; } = new EdgeArray();

        public double Volume => Faces.Cast<PlanarFace>().Sum(f => f.Origin.DotProduct(f.FaceNormal) * f.Area) / 3.0;

        /// <summary>
        /// The centre of the enclosed volume: the volume-weighted centres of the tetrahedra that
        /// join the origin to each face's triangles.
        /// </summary>
        public XYZ ComputeCentroid()
        {
            XYZ moment = XYZ.Zero;
            double volume = 0;
            foreach (PlanarFace face in Faces.Cast<PlanarFace>())
            {
                IList<XYZ> v = face.Vertices;
                for (int i = 1; i + 1 < v.Count; i++)
                {
                    double area = (v[i] - v[0]).CrossProduct(v[i + 1] - v[0]).GetLength() / 2.0;
                    double tetra = v[0].DotProduct(face.FaceNormal) * area / 3.0;
                    moment = moment + (v[0] + v[i] + v[i + 1]) * (tetra / 4.0);
                    volume += tetra;
                }
            }
            return System.Math.Abs(volume) < 1.0e-12 ? XYZ.Zero : moment / volume;
        }

        /// <summary>
        /// A box standing on origin: lx along xDir, ly along yDir, lz up; xDir x yDir must be +Z.
        /// </summary>
        internal static Solid CreatePrism(XYZ origin, XYZ xDir, XYZ yDir, double lx, double ly, double lz)
        {
            XYZ P(int i, int j, int k) => origin + xDir * (i * lx) + yDir * (j * ly) + XYZ.BasisZ * (k * lz);
            return new Solid(new[]
            {
                new PlanarFace(new[] { P(0, 0, 0), P(0, 1, 0), P(1, 1, 0), P(1, 0, 0) }),
                new PlanarFace(new[] { P(0, 0, 1), P(1, 0, 1), P(1, 1, 1), P(0, 1, 1) }),
                new PlanarFace(new[] { P(0, 0, 0), P(1, 0, 0), P(1, 0, 1), P(0, 0, 1) }),
                new PlanarFace(new[] { P(0, 1, 0), P(0, 1, 1), P(1, 1, 1), P(1, 1, 0) }),
                new PlanarFace(new[] { P(0, 0, 0), P(0, 0, 1), P(0, 1, 1), P(0, 1, 0) }),
                new PlanarFace(new[] { P(1, 0, 0), P(1, 1, 0), P(1, 1, 1), P(1, 0, 1) }),
            });
        }

        /// <summary>
        /// A box along a line, width across it and height up it with its bottom below the line by
        /// the drop; along a vertical line, a width by height box centred on it, up from its lower end.
        /// </summary>
        internal static Solid CreateAlong(Line line, double width, double height, double drop)
        {
            XYZ across = XYZ.BasisZ.CrossProduct(line.Direction);
            if (across.IsZeroLength())
                return CreatePrism(line.GetEndPoint(line.Direction.Z > 0 ? 0 : 1) - XYZ.BasisX * (width / 2) - XYZ.BasisY * (height / 2), XYZ.BasisX, XYZ.BasisY, width, height, line.Length);
            across = across.Normalize();
            return CreatePrism(line.GetEndPoint(0) - across * (width / 2) - XYZ.BasisZ * drop, line.Direction, across, line.Length, width, height);
        }

        internal void SetReferences(Element element)
        {
            foreach (Face face in Faces) face.Reference = new Reference(element, face);
            foreach (Edge edge in Edges) edge.Reference = new Reference(element, edge);
        }

        internal static Solid CreateBox(XYZ min, XYZ max)
        {
            XYZ P(double x, double y, double z) => new XYZ(x, y, z);
            double x0 = min.X, y0 = min.Y, z0 = min.Z, x1 = max.X, y1 = max.Y, z1 = max.Z;
            return new Solid(new[]
            {
                new PlanarFace(new[] { P(x0, y0, z0), P(x0, y1, z0), P(x1, y1, z0), P(x1, y0, z0) }),
                new PlanarFace(new[] { P(x0, y0, z1), P(x1, y0, z1), P(x1, y1, z1), P(x0, y1, z1) }),
                new PlanarFace(new[] { P(x0, y0, z0), P(x1, y0, z0), P(x1, y0, z1), P(x0, y0, z1) }),
                new PlanarFace(new[] { P(x0, y1, z0), P(x0, y1, z1), P(x1, y1, z1), P(x1, y1, z0) }),
                new PlanarFace(new[] { P(x0, y0, z0), P(x0, y0, z1), P(x0, y1, z1), P(x0, y1, z0) }),
                new PlanarFace(new[] { P(x1, y0, z0), P(x1, y1, z0), P(x1, y1, z1), P(x1, y0, z1) }),
            });
        }
    }
}
