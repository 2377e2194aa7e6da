using Autodesk.Revit.DB;
using BrinoNo.Geometry.Extensions;
using BrinoNo.GeometryAnalyzer.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The six planes that bound an element along its frame vectors, each with its normal pointing
    /// out: Left/Right across LeftToRight, Bottom/Top across BottomToTop, Back/Front across Normal.
    /// The side planes are the four that run along LeftToRight.
    /// </summary>
    public class BoundingPlanes
    {
        public Plane Left { get; private set; }
        public Plane Right { get; private set; }
        public Plane Bottom { get; private set; }
        public Plane Top { get; private set; }
        public Plane Back { get; private set; }
        public Plane Front { get; private set; }

        public List<Plane> SidePlanes => new List<Plane>() { Top, Front, Bottom, Back };

        public List<Plane> AllPlanes => new List<Plane>() { Left, Right, Bottom, Top, Back, Front };

        public static BoundingPlanes Create(List<Curve> planeBoundCurves, FrameVectorBase cornerVectors)
        {
            List<XYZ> points = new List<XYZ>();

            foreach (Curve curve in planeBoundCurves)
            {
                points.Add(curve.GetEndPoint(0));
                points.Add(curve.GetEndPoint(1));
            }

            return Create(points, cornerVectors);
        }

        /// <summary>
        /// Each plane passes through the point lying farthest out along its normal.
        /// </summary>
        public static BoundingPlanes Create(IEnumerable<XYZ> points, FrameVectorBase vectors)
        {
            List<XYZ> pts = points.ToList();
            if (pts.Count == 0)
            {
                return null;
            }

            Plane Outermost(XYZ direction)
            {
                XYZ n = direction.Normalize();
                XYZ farthest = pts.OrderByDescending(p => p.DotProduct(n)).First();
                return farthest.NewPlane(n);
            }

            return new BoundingPlanes()
            {
                Left = Outermost(vectors.LeftToRight.Negate()),
                Right = Outermost(vectors.LeftToRight),
                Bottom = Outermost(vectors.BottomToTop.Negate()),
                Top = Outermost(vectors.BottomToTop),
                Back = Outermost(vectors.Normal.Negate()),
                Front = Outermost(vectors.Normal)
            };
        }

        public CutPosition FindPositionByNormal(XYZ normal)
        {
            if (normal == null)
            {
                return CutPosition.Unknown;
            }

            if (Left.Normal.AreEqual(normal)) return CutPosition.Left;
            if (Right.Normal.AreEqual(normal)) return CutPosition.Right;
            if (Bottom.Normal.AreEqual(normal)) return CutPosition.Bottom;
            if (Top.Normal.AreEqual(normal)) return CutPosition.Top;
            if (Back.Normal.AreEqual(normal)) return CutPosition.Back;
            if (Front.Normal.AreEqual(normal)) return CutPosition.Front;

            return CutPosition.Unknown;
        }

        public Plane FindPlaneByNormal(XYZ normal, bool inAnyDirection = false)
        {
            return AllPlanes.Find(p => inAnyDirection ? p.Normal.AreEqualInAnyDirection(normal) : p.Normal.AreEqual(normal));
        }

        /// <summary>
        /// Of the planes whose normals do not run along exceptAlongDir, the one whose normal makes
        /// the smallest angle with dir.
        /// </summary>
        public Plane FindSidePlaneBySmallestAngleToDir(XYZ dir, XYZ exceptAlongDir)
        {
            return AllPlanes.Where(p => !p.Normal.AreEqualInAnyDirection(exceptAlongDir))
                            .OrderBy(p => p.Normal.AngleTo(dir))
                            .FirstOrDefault();
        }

        /// <summary>
        /// The side plane whose normal makes the smallest angle with dir, leaving out a side whose
        /// normal equals dir.
        /// </summary>
        public Plane FindSidePlaneBySmallestAngleFromDirToPlaneAndNotEqual0(XYZ dir)
        {
            return SidePlanes.Where(p => p.Normal.AngleTo(dir) > XYZExtensions.VectorTolerance)
                             .OrderBy(p => p.Normal.AngleTo(dir))
                             .FirstOrDefault();
        }

        /// <summary>
        /// The side planes next to a side plane, as seen from outside it with LeftToRight pointing up.
        /// Both stay null when the plane is not a side plane.
        /// </summary>
        public void FindLeftRightSidePlanesForCutPossition(Plane positionPlane, out Plane leftPlane, out Plane rightPlane)
        {
            leftPlane = null;
            rightPlane = null;

            if (positionPlane == null)
            {
                return;
            }

            XYZ axis = Right.Normal;
            if (positionPlane.Normal.AreEqualInAnyDirection(axis))
            {
                return;
            }

            XYZ toRight = axis.CrossProduct(positionPlane.Normal).Normalize();
            List<Plane> neighbours = SidePlanes.Where(p => !p.Normal.AreEqualInAnyDirection(positionPlane.Normal)).ToList();

            rightPlane = neighbours.OrderByDescending(p => p.Normal.DotProduct(toRight)).FirstOrDefault();
            leftPlane = neighbours.OrderBy(p => p.Normal.DotProduct(toRight)).FirstOrDefault();

            if (ReferenceEquals(leftPlane, rightPlane))
            {
                leftPlane = null;
                rightPlane = null;
            }
        }

        public Plane FindSideCutPositionByPlaneOnRight(Plane plane)
        {
            FindLeftRightSidePlanesForCutPossition(plane, out Plane leftPlane, out Plane rightPlane);
            return rightPlane;
        }

        /// <summary>
        /// Where the Left/Right and Bottom/Top planes cross the given plane, in outline order:
        /// left-bottom, right-bottom, right-top, left-top. Empty when a corner does not exist.
        /// </summary>
        public List<XYZ> GetCornerPointsOfPlanesIntersectingPlane(Plane plane)
        {
            List<XYZ> corners = new List<XYZ>()
            {
                IntersectThreePlanes(Left, Bottom, plane),
                IntersectThreePlanes(Right, Bottom, plane),
                IntersectThreePlanes(Right, Top, plane),
                IntersectThreePlanes(Left, Top, plane)
            };

            return corners.Contains(null) ? new List<XYZ>() : corners;
        }

        private static XYZ IntersectThreePlanes(Plane p1, Plane p2, Plane p3)
        {
            XYZ n1 = p1.Normal, n2 = p2.Normal, n3 = p3.Normal;
            double det = n1.DotProduct(n2.CrossProduct(n3));

            if (Math.Abs(det) < PlaneExtensions.ParallelTolerance)
            {
                return null;
            }

            return (n2.CrossProduct(n3) * n1.DotProduct(p1.Origin)
                    + n3.CrossProduct(n1) * n2.DotProduct(p2.Origin)
                    + n1.CrossProduct(n2) * n3.DotProduct(p3.Origin)) / det;
        }
    }
}
