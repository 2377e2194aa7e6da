using Autodesk.Revit.DB;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// A planar face with what the parsers read from it: its plane P, outward normal N, centre
    /// point C and all its edges.
    /// </summary>
    public class FaceInfo
    {
        public FaceInfo(PlanarFace face)
        {
            GUID = Guid.NewGuid();
            F = face;
            N = face.FaceNormal;
            EdgesAll = new List<Edge>();

            foreach (EdgeArray loop in face.EdgeLoops)
            {
                foreach (Edge edge in loop)
                {
                    EdgesAll.Add(edge);
                }
            }

            List<XYZ> points = EdgesAll.GetPoints().GetDistinctPoints();
            C = points.Aggregate(XYZ.Zero, (sum, p) => sum + p) / points.Count;
            P = C.NewPlane(N);
        }

        public Guid GUID { get; }
        public PlanarFace F { get; }
        public Plane P { get; }
        public XYZ N { get; }
        public XYZ C { get; }
        public List<Edge> EdgesAll { get; }

        /// <summary>
        /// The edge the two faces share; null when they do not touch along an edge.
        /// </summary>
        public static Edge GetConnectionEdge(FaceInfo fi1, FaceInfo fi2)
        {
            foreach (Edge edge1 in fi1.EdgesAll)
            {
                Curve c1 = edge1.AsCurve();

                foreach (Edge edge2 in fi2.EdgesAll)
                {
                    if (ReferenceEquals(edge1, edge2))
                    {
                        return edge1;
                    }

                    Curve c2 = edge2.AsCurve();
                    XYZ s1 = CurveUtils.GetEndPoint(c1, 0), e1 = CurveUtils.GetEndPoint(c1, 1);
                    XYZ s2 = CurveUtils.GetEndPoint(c2, 0), e2 = CurveUtils.GetEndPoint(c2, 1);

                    if ((s1.IsAlmostEqualTo(s2, PointsExtensions.PointTolerance) && e1.IsAlmostEqualTo(e2, PointsExtensions.PointTolerance)) ||
                        (s1.IsAlmostEqualTo(e2, PointsExtensions.PointTolerance) && e1.IsAlmostEqualTo(s2, PointsExtensions.PointTolerance)))
                    {
                        return edge1;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// For two faces joined along an edge, the unit vector on each face that runs across the
        /// edge from it into that face. Both stay null when the faces share no edge longer than
        /// the tolerance.
        /// </summary>
        public static void GetVectorsOnConnectedFaces(FaceInfo fi1, FaceInfo fi2,
                                                      out XYZ toSideVector1, out XYZ toSideVector2,
                                                      double tolerance)
        {
            toSideVector1 = null;
            toSideVector2 = null;

            Edge edge = GetConnectionEdge(fi1, fi2);
            if (edge == null)
            {
                return;
            }

            Curve curve = edge.AsCurve();
            if (curve.Length < tolerance)
            {
                return;
            }

            XYZ middle = curve.MiddlePoint();
            toSideVector1 = GetVectorFromEdgeIntoFace(fi1, curve.Direction(), middle);
            toSideVector2 = GetVectorFromEdgeIntoFace(fi2, curve.Direction(), middle);
        }

        private static XYZ GetVectorFromEdgeIntoFace(FaceInfo fi, XYZ edgeDirection, XYZ edgeMiddle)
        {
            XYZ v = fi.N.CrossProduct(edgeDirection).Normalize();
            return v.DotProduct(fi.C - edgeMiddle) < 0 ? v.Negate() : v;
        }
    }
}
