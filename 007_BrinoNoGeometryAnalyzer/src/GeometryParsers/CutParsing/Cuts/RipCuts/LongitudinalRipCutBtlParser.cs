/*
 * Turns the description of a longitudinal rip cut on a beam into RipCut records, each holding a
 * position plane, a reference side, a datum plane, an angle, a depth and a distance from the
 * reference side. Calculate first checks the cut type and the direction of the cutting element,
 * then branches on how many cut faces the CutInfo carries. Two faces go to CalculateDoubleCut,
 * which builds one RipCut per face through CalculateLongitudinalRipCut. One face goes to
 * CalculateForOneFace. With any other face count, the cutting element is removed in a
 * sub-transaction and the beam's new side planes are compared with its initial ones to find the
 * side that moved. Each method catches its own exceptions and returns what it has built so far: an
 * empty list, or null for the single-cut helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Extensions;
using BrinoNo.GeometryAnalyzer.Enums;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using BrinoNo.GeometryAnalyzer.GeometryParsers.Cuts;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using BrinoNo.GeometryAnalyzer.Models;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using BrinoNo.Utilities;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RipCuts
{
    public class LongitudinalRipCutBtlParser : ICutParser
    {
        /// <summary>
        /// Used only by the branch of Calculate that handles the other face counts, to open and
        /// commit the sub-transaction and to regenerate the document.
        /// </summary>
        DocumentContainer _docH;

         /// <summary>
         /// These three collaborators are created in the constructor and are used only by the
         /// branch of Calculate that handles the other face counts.
         /// </summary>
         ISolidExtractor _solidsExtractor;
         IValueProvider<List<Solid>, List<FaceInfo>> _beamFacesCollector;
         IBoundingPlanesParser _boundaryPlanesParser;

        public LongitudinalRipCutBtlParser( DocumentContainer docH)
        {
            _docH = docH;
            _solidsExtractor = new JoinedSolidExtractor();
            _beamFacesCollector = new SimpleFaceInfoCollectorFromSolids();
            _boundaryPlanesParser = new BoundingPlanesParser();
        }

        #region ICutParser
        /// <summary>
        /// Returns an empty list when the type does not match, when the direction check fails or
        /// when any step throws. Otherwise it returns the list produced by the branch chosen from
        /// the face count.
        /// </summary>
        public List<ICut> Calculate( IParsedElement beamM,  CutInfo cut)
        {
            List<ICut> results = new List<ICut>();

            try
            {
                if (cut.Type == CutType.LongitudinalRipCut)
                {                    
                    Curve curve = LocationUtils.GetLocationCurveCurve(cut.CuttingElement);

                    // The cutting element's location curve must run along the beam's initial
                    // left-side normal, within 0.0001, in either sense. An element without a
                    // location curve, or with any other orientation, yields no cuts.
                    if (curve != null && curve.Direction().AreEqualInAnyDirection(beamM.BPInitial.Left.Normal, 0.0001))
                    {
                        if (!cut.CutFaces.IsNullOrEmptyIList() && cut.CutFaces.Count == 2)
                        {
                            results = CalculateDoubleCut(beamM, cut);
                        }
                        else
                            if (!cut.CutFaces.IsNullOrEmptyIList() && cut.CutFaces.Count == 1)
                        {                  
                            results = CalculateForOneFace(beamM, cut);                
                        }
                        else
                        {
                            // Reached when CutFaces is null, empty or holds more than two faces,
                            // so the cut has to be measured from the beam's changed geometry.
                            Solid solid = null;

                            _docH.StartSubTransaction(null);
                            try
                            {

                            // The cutting element is deleted and the document regenerated before
                            // the beam's visible solids are read, so the solid read here is the
                            // beam with that element removed.
                            DocumentUtils.DeleteElement(cut.CuttingElement);                            
                            _docH.RegenerateDocument();

                            List<Solid> solids = _solidsExtractor.Get(beamM.E, Transform.Identity, SolidUtilities.GetVisibleSolids);

                            if (!solids.IsNullOrEmptyIList())
                            {
                                // Solids whose volume is zero or negative are dropped. Only the
                                // first remaining solid is cloned and used.
                                solids?.RemoveAll(x => DoubleUtilities.IsLessOrEqual( x.Volume, 0));

                                if (!solids.IsNullOrEmptyIList())
                                {
                                    solid = SolidUtils.Clone(solids.FirstOrDefault());
                                }
                            }

                            }
                            finally
                            {
                                _docH.CommitSubTransaction(true, false);
                            }
                            // The document is regenerated a second time after the sub-transaction
                            // is committed, before the cloned solid is used.
                            _docH.RegenerateDocument();


                            if (solid != null)
                            {
                                List<FaceInfo> faces = _beamFacesCollector.Provide(new List<Solid>() { solid });

                                if (!faces.IsNullOrEmptyIList())
                                {
                                    BoundingPlanes bp = _boundaryPlanesParser.Parse(beamM.PV, faces, Transform.Identity);

                                    if (bp != null)
                                    {
                                        // Keeps each initial side plane whose counterpart in the
                                        // new bounds, the plane with the same normal, does not
                                        // contain that initial plane's origin within 0.0001. In
                                        // other words, it keeps the sides whose position changed.
                                        // For example, if only one side moved inward, the list
                                        // holds that single side.
                                        List<Plane> planes = beamM.BPInitial.SidePlanes.FindAll(x => !bp.SidePlanes.Find(y => y.Normal.AreEqual( x.Normal)).IsOnPlane( x.Origin, 0.0001));

                                        // A cut is built only when exactly one side moved. No
                                        // moved side, or several, leaves the list empty.
                                        if (planes?.Count == 1)
                                        {
                                            Plane bpPlane = planes[0];

                                            // This is the moved side's new position. Its distance
                                            // from the initial side, bpPlane, becomes
                                            // DistanceFromReferenceSide below.
                                            Plane secondRefPlane = bp.FindPlaneByNormal(bpPlane.Normal, false);

                                            Plane cutPlane = beamM.BPInitial.FindSideCutPositionByPlaneOnRight(bpPlane);

                                            // If the initial bounds give no cut position for the
                                            // moved side, no cut is produced.
                                            if (cutPlane != null)
                                            {
                                                RipCut ripCut = new RipCut(cut);

                                                ripCut.Type = CutType.LongitudinalRipCut;
                                                ripCut.CutPositionPlane = cutPlane;
                                                ripCut.Position = beamM.BPInitial.FindPositionByNormal(cutPlane.Normal); ;
                                                ripCut.ReferenceSidePlane = secondRefPlane;
                                                ripCut.CutDatumPlane = bpPlane;
                                                // A right angle is the default. It is overwritten
                                                // only when a single face normal is available.
                                                ripCut.Angle = Math.PI / 2.0;

                                                // Only the branch with no cut faces or one face
                                                // reaches here. With no faces, the default angle is
                                                // kept.
                                                if (!cut.CutFaces.IsNullOrEmptyIList() && cut.CutFaces.Count == 1)
                                                {
                                                    double angle = cutPlane.Normal.GetAngleOnPlane(cut.CutFaces[0].N, beamM.BP.Right, false, false, true);

                                                    // Folds the measured angle into roughly (-π/2, π/2].
                                                    // For example, 3π/2 becomes -π/2, 2π/3 becomes -π/3,
                                                    // and π/3 is kept as it is.
                                                    if (angle > Math.PI)
                                                    {
                                                        angle = angle - Math.PI * 2.0;
                                                    }
                                                    else
                                                    if (angle > Math.PI / 2.0)
                                                    {
                                                        angle = angle - Math.PI;
                                                    }

                                                    ripCut.Angle = angle;
                                                }

                                                // The depth is 0 here and the offset goes into
                                                // DistanceFromReferenceSide instead. Unlike the
                                                // face-based paths, this path reads beamM.BPInitial
                                                // rather than beamM.BP.
                                                ripCut.Depth = 0;
                                                ripCut.DistanceFromReferenceSide = bpPlane.DistanceTo(secondRefPlane);

                                                results.Add(ripCut);
                                            }
                                        }
                                    }
                                }
                            }
                        }                        
                    }

                }

            }
            catch (Exception ex)
            {                
            }
            return results;
        }


        /// <summary>
        /// Builds at most one RipCut from a single face. It intersects the face plane fi.P with the
        /// plane through fi.C whose normal is the beam's right-side normal, then measures where the
        /// resulting edge crosses the side planes of beamM.BP.
        /// </summary>
        public static List<ICut> CalculateForOneFace( IParsedElement beamM,  CutInfo cut)
        {
            List<ICut> results = new List<ICut>();

            try
            {
                FaceInfo fi = cut.CutFaces[0];

                Plane plane = fi.C.NewPlane( beamM.BP.Right.Normal);
                Line edge = plane.Intersect( fi.P);

                if (edge != null)
                {
                    // The side plane is the one making the smallest nonzero angle with the face
                    // normal. Its CutPosition must be known, or the result stays empty.
                    Plane sidePlane = beamM.BP.FindSidePlaneBySmallestAngleFromDirToPlaneAndNotEqual0(fi.N);

                    CutPosition position = beamM.BP.FindPositionByNormal(sidePlane.Normal);

                    if (position != CutPosition.Unknown)
                    {
                        Plane leftSide = null;
                        Plane rightSide = null;

                        beamM.BP.FindLeftRightSidePlanesForCutPossition(sidePlane, out leftSide, out rightSide);

                        if (leftSide != null && rightSide != null)
                        {
                            XYZ crossPoint1 = rightSide.Intersect(edge, true);
                            XYZ crossPoint2 = sidePlane.Intersect(edge, true);

                            // When the edge does not cross the right-side plane, the plane
                            // opposite sidePlane is tried instead to get the first crossing point.
                            if (crossPoint1 == null)
                            {
                                Plane plane2 = beamM.BP.FindPlaneByNormal(sidePlane.Normal.Negate(), false);
                                crossPoint1 = plane2.Intersect(edge, true);
                            }


                            if (crossPoint1 != null && crossPoint2 != null)
                            {
                                RipCut ripCut = new RipCut(cut);

                                ripCut.Type = CutType.LongitudinalRipCut;
                                ripCut.CutPositionPlane = sidePlane;
                                ripCut.Position = position;
                                ripCut.ReferenceSidePlane = rightSide;
                                ripCut.CutDatumPlane = fi.P;


                                double angle = fi.N.GetAngleOnPlane(sidePlane.Normal, beamM.BP.Left, false, false, true);

                                // Only angles above π/2 are shifted, by a full turn. For example,
                                // 3π/4 becomes -5π/4, and π/3 stays as it is. This is a different
                                // folding rule from the one used in Calculate and in
                                // CalculateLongitudinalRipCut.
                                if (angle.IsMoreAndNotEqual( Math.PI / 2.0))
                                {
                                    angle = angle - Math.PI * 2.0;
                                }

                                ripCut.Angle = angle;
                                // The depth is the perpendicular distance from crossPoint1 to
                                // sidePlane, taken as the length from the point to its projection
                                // on that plane.
                                ripCut.Depth = crossPoint1.DistanceTo(crossPoint1.GetOnPlane(sidePlane));
                                // The distance is measured from where the edge meets the chosen
                                // side plane to the right-side reference plane.
                                ripCut.DistanceFromReferenceSide = crossPoint2.DistanceTo(rightSide);

                                results.Add(ripCut);
                            }
                        }


                    }

                }

            }
            catch (Exception ex)
            {

            }

            return results;
        }

        /// <summary>
        /// Handles two faces that must share a straight edge. GetVectorsOnConnectedFaces gives one
        /// vector per face, using the application's ShortCurveTolerance. Each face is then turned
        /// into its own RipCut, so the list holds zero, one or two cuts, with fi1's cut before
        /// fi2's. A shared edge that is missing or curved gives an empty list.
        /// </summary>
        List<ICut> CalculateDoubleCut(IParsedElement beamM, CutInfo cut)
        {
            List<ICut> results = new List<ICut>();


            try
            {
                FaceInfo fi1 = cut.CutFaces[0];
                FaceInfo fi2 = cut.CutFaces[1];

                Edge connectionEdge = FaceInfo.GetConnectionEdge(fi1, fi2);

                if (connectionEdge != null && connectionEdge.AsCurve() is Line)
                {
                    XYZ toSideVector1 = null;
                    XYZ toSideVector2 = null;

                    FaceInfo.GetVectorsOnConnectedFaces(fi1, fi2, out toSideVector1, out toSideVector2,
                        beamM.E.Document.Application.ShortCurveTolerance);

                    if (toSideVector1 != null && toSideVector2 != null)
                    {
                        Curve curve = connectionEdge.AsCurve();


                        RipCut ripCut = CalculateLongitudinalRipCut( beamM, cut, fi1,
                            curve, toSideVector1);
                        if (ripCut != null)
                        {
                            results.Add(ripCut);
                        }

                        RipCut ripCut2 = CalculateLongitudinalRipCut( beamM, cut,  fi2,
                            curve, toSideVector2);
                        if (ripCut2 != null)
                        {
                            results.Add(ripCut2);
                        }

                    }

                }

            }
            catch (Exception ex)
            {

            }

            return results;
        }

        /// <summary>
        /// Builds one RipCut for one face of a two-face cut, or returns null when a plane,
        /// position, side pair or intersection is missing, or when any step throws.
        /// </summary>
        RipCut CalculateLongitudinalRipCut( IParsedElement beamM,  CutInfo cut,  FaceInfo fi,
             Curve connectionCurve,  XYZ toSideVector)
        {
            RipCut result = null;

            try
            {
                
                    // The cut side is chosen as the beam side plane with the smallest angle to the
                    // vector that points from the shared edge into this face. The beam's
                    // right-side normal is passed along as a second direction.
                    Plane plane = beamM.BP.FindSidePlaneBySmallestAngleToDir(toSideVector, beamM.BP.Right.Normal);

                if (plane != null)
                    {
                        CutPosition position = beamM.BP.FindPositionByNormal(plane.Normal);

                        if (position != CutPosition.Unknown)
                        {
                            Plane leftSide = null;
                            Plane rightSide = null;

                            beamM.BP.FindLeftRightSidePlanesForCutPossition(plane, out leftSide, out rightSide);

                            if (leftSide != null && rightSide != null)
                            {
                                // The line where the chosen side plane meets the face plane is
                                // used to find the point on the beam's left plane.
                                Line crossLine = plane.Intersect(fi.P);

                                if (crossLine != null)
                                {
                                    XYZ crossPoint1 = beamM.BP.Left.Intersect(crossLine, true);
                                    XYZ crossPoint2 = beamM.BP.Left.Intersect(crossLine, true);

                                    if (crossPoint1 != null && crossPoint2 != null)
                                    {
                                        RipCut ripCut = new RipCut(cut);

                                        ripCut.Type = CutType.LongitudinalRipCut;
                                        ripCut.CutPositionPlane = plane;
                                        ripCut.Position = position;
                                        ripCut.ReferenceSidePlane = rightSide;
                                        ripCut.CutDatumPlane = fi.P;

                                        double angle = plane.Normal.GetAngleOnPlane(fi.N, beamM.BP.Right, false, false, true);

                                        // The same folding into roughly (-π/2, π/2] as in
                                        // Calculate is applied. For example, 5π/4 becomes -3π/4.
                                        if (angle > Math.PI)
                                        {
                                            angle = angle - Math.PI * 2.0;
                                        }
                                        else
                                        if (angle > Math.PI / 2.0)
                                        {
                                            angle = angle - Math.PI;
                                        }

                                        ripCut.Angle = angle;
                                        // The depth is the distance from the chosen side plane to
                                        // the midpoint of the edge the two faces share, so both
                                        // cuts built from one CutInfo take their depth from the
                                        // same point.
                                        ripCut.Depth = plane.DistanceTo(connectionCurve.MiddlePoint());
                                        // DistanceFromReferenceSide is measured from the point
                                        // where crossLine meets the beam's left plane to the
                                        // right-side reference plane.
                                        ripCut.DistanceFromReferenceSide = crossPoint1.DistanceTo(rightSide);

                                        result = ripCut;
                                    }

                                }

                            }
                        }

                    }
                

            }
            catch (Exception ex)
            {

            }

            return result;
        }        
        #endregion

        #region static
        /// <summary>
        /// True only when the element's detail command name equals "longitudinal rip cut" ignoring
        /// case and its "CNC Command Proceed" parameter reads as the integer 1. A null element, a
        /// missing parameter or any exception gives false.
        /// </summary>
        public static bool IsLongitudinalRipCutElement(Element e)
        {
            try
            {
                if (e != null)
                {
                    return (CutsByDetailsHelperUtils.GetDetailCommandName(e, false).ToLower() == "longitudinal rip cut".ToLower()) &&
                        e.GetParameter_InstanceOrType( "CNC Command Proceed")?.AsInteger() == 1;
                }
            }
            catch { }
            return false;
        }
        #endregion
    }
}
