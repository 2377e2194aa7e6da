/*
 * Scores each cut face by how squarely it crosses the length axis, which is the Right plane's
 * normal, then checks its edges against the side planes to find the position side and its
 * neighbours. A failure at any step, or any exception thrown, leaves the returned list empty.
 */
using Autodesk.Revit.DB;
using BrinoNo.Geometry.Extensions;
using BrinoNo.GeometryAnalyzer.Enums;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using BrinoNo.GeometryAnalyzer.GeometryParsers.Cuts;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SeatCuts
{
    /// <summary>
    /// Reads a seat cut from one face, its centre face: the cut face that stands most across the
    /// element's length. The position side is the side plane that holds an edge of the centre
    /// face while the opposite side holds none. Returns one SeatCut, or an empty list.
    /// </summary>
    public class GeneralSeatCutByOneFaceParser : ICutParser
    {
        /// <summary>
        /// Both end points of an edge must lie within this distance of a plane for the edge to
        /// count as on it.
        /// </summary>
        private const double OnPlaneTolerance = 1.0e-6;

        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            List<ICut> cuts = new List<ICut>();

            try
            {
                if (cutInfo.CutFaces == null || cutInfo.CutFaces.Count == 0)
                {
                    return cuts;
                }

                BoundingPlanes bp = element.BP;
                XYZ axis = bp.Right.Normal;

                // The absolute dot product ignores which way the normal points: a face square to
                // the axis scores 1, and one running along it scores 0.
                FaceInfo centerFace = cutInfo.CutFaces.OrderByDescending(f => Math.Abs(f.N.DotProduct(axis))).First();
                // Even the best face runs along the axis, so no face crosses the length.
                if (Math.Abs(centerFace.N.DotProduct(axis)) < XYZExtensions.VectorTolerance)
                {
                    return cuts;
                }

                // A face with edges on both a side and its opposite spans the full depth and is
                // rejected; ties follow the SidePlanes order Top, Front, Bottom, Back.
                Plane positionPlane = bp.SidePlanes.FirstOrDefault(p => GetEdgeOnPlane(centerFace, p) != null &&
                                                                        GetEdgeOnPlane(centerFace, bp.FindPlaneByNormal(p.Normal.Negate())) == null);
                if (positionPlane == null)
                {
                    return cuts;
                }

                bp.FindLeftRightSidePlanesForCutPossition(positionPlane, out Plane leftPlane, out Plane rightPlane);
                // Both stay null when the neighbours cannot be told apart.
                if (leftPlane == null || rightPlane == null)
                {
                    return cuts;
                }

                // GetEdgeOnPlane cannot return null for positionPlane here, because that plane was
                // chosen for holding such an edge.
                SeatCut seat = new SeatCut(cutInfo)
                {
                    Type = CutType.SeatCut,
                    Position = bp.FindPositionByNormal(positionPlane.Normal),
                    CutPositionPlane = positionPlane,
                    CenterFace = centerFace,
                    CenterFaceNormal = centerFace.N,
                    TopSideCenterFaceCurve = GetEdgeOnPlane(centerFace, positionPlane).AsCurve(),
                    LeftSidePlane = leftPlane,
                    RightSidePlane = rightPlane
                };

                cuts.Add(seat);
            }
            catch (Exception)
            {
            }

            return cuts;
        }

        /// <summary>
        /// Returns the first edge in EdgesAll order whose end points both lie on the plane; a null
        /// plane gives null.
        /// </summary>
        private static Edge GetEdgeOnPlane(FaceInfo face, Plane plane)
        {
            if (plane == null)
            {
                return null;
            }

            return face.EdgesAll.FirstOrDefault(e =>
            {
                Curve c = e.AsCurve();
                return plane.IsOnPlane(c.GetEndPoint(0), OnPlaneTolerance) && plane.IsOnPlane(c.GetEndPoint(1), OnPlaneTolerance);
            });
        }
    }
}
