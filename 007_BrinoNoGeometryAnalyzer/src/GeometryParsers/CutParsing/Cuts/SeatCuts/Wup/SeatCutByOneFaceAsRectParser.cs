/*
 * Rebuilds a two-face seat cut as a rectangular rotated hole cut. The general seat parser runs
 * first, and its single SeatCut supplies the side planes, the center face and the top curve. The
 * non-center face is treated as the top face: its edge points are projected onto the seat's right
 * side plane, the two farthest apart are kept, ordered along the beam's right normal, and
 * projected onto the left side plane to form a bottom line. Bounding planes built from that line
 * and the seat's top curve give four corners, which form the outline passed to
 * GeneralRectRotatedHoleCutParser.CalculateRectHoleCut.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using BrinoNo.GeometryAnalyzer.GeometryParsers.Cuts;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RectangularRotatedHoleCuts;
using BrinoNo.GeometryAnalyzer.Models;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Extensions;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.GeometryAnalyzer.Enums;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using BrinoNo.Revit.UnitUtilities;
using System;
using System.Collections.Generic;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SeatCuts.Wup
{
    public class SeatCutByOneFaceAsRectParser : ICutParser
    {
		private ICutParser _generalSeatCutParser;

        public SeatCutByOneFaceAsRectParser()
		{
			_generalSeatCutParser = new GeneralSeatCutByOneFaceParser();
		}

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
			try
			{
				// Only cuts with exactly two faces are handled; anything else returns an empty
				// list.
				if(cut.CutFaces.Count == 2)
				{
					List<ICut> cuts = _generalSeatCutParser.Calculate(beamM, cut);
					if(CollectionUtils.IsNullOrEmptyIList(cuts) == false)
					{
						if(cuts.Count == 1)
						{
							Document doc = beamM.Doc;
							// If the single result is not a SeatCut, seat is null, the next line
							// throws, and the catch returns an empty list.
							SeatCut seat = cuts[0] as SeatCut;
							// The top face is whichever cut face has a GUID different from the
							// seat's center face.
							FaceInfo topFace = cut.CutFaces.Find(fi => (fi.GUID != seat.CenterFace.GUID));

							if(topFace != null)
							{
								List<XYZ> horPoints = ProjectionUtils.PointsProjectionOnPlane(seat.RightSidePlane,
																							  topFace.EdgesAll.GetPoints()
																											  .GetDistinctPoints())
																	  .GetDistinctPoints()
																	  .GetMostDistantTwoPoints();

								if(CollectionUtils.IsNullOrEmptyIList(horPoints) == false)
								{
									// Sorting along the right normal makes points[0] the left end
									// and points[1] the right end of the bottom line.
									horPoints = horPoints.SortPointsInDirection(beamM.BP.Right.Normal);

									List<XYZ> points = ProjectionUtils.PointsProjectionOnPlane(seat.LeftSidePlane, horPoints);
									XYZ leftPt = points[0];
									XYZ rightPt = points[1];
									Line bottomLine = LineUtils.NewLineBound(leftPt, rightPt);

									BoundingPlanes box = BoundingPlanes.Create(planeBoundCurves: new List<Curve>()
																					 {
																						 bottomLine,
																						 seat.TopSideCenterFaceCurve
																					 },
																					 cornerVectors:
																						new FrameVectorBase
																						{
																							LeftToRight = seat.CenterFaceNormal,
																							BottomToTop = topFace.N,
																							Normal = seat.LeftSidePlane.Normal
																						}.GetPV(
																						seat.LeftSidePlane.Normal));

									// The four corners are used in the order returned, and the
									// outline closes back from trPt to lPt.
									List<XYZ> corners = box.GetCornerPointsOfPlanesIntersectingPlane(seat.LeftSidePlane);
									XYZ lPt = corners[0];
									XYZ rPt = corners[1];
									XYZ tlPt = corners[2];
									XYZ trPt = corners[3];

									List<Curve> curvesOutline = new List<Curve>()
									{
										lPt.NewLine(rPt),
										rPt.NewLine(tlPt),
										tlPt.NewLine(trPt),
										trPt.NewLine(lPt)
									};

									// The cut position comes from the seat's right side plane
									// normal.
									CutPosition position = beamM.BP.FindPositionByNormal(seat.RightSidePlane.Normal);

									ICut cutAsRect = GeneralRectRotatedHoleCutParser.CalculateRectHoleCut(beamM, cut, position,
																							curvesOutline, topFace);
																							
									if(cutAsRect != null)
									{
										return new List<ICut>() { cutAsRect };
									}
								}
							}
						}
					}
				}
			}
			catch(Exception)
			{

			}

			// Reached when any check fails, CalculateRectHoleCut returns null, or an exception is
			// swallowed.
			return new List<ICut>();
        }
    }
}
