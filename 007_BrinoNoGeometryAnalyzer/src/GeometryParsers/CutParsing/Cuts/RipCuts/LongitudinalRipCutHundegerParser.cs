/*
 * Turns a longitudinal rip cut on a beam into RipCut results. Calculate accepts the cut only when
 * its type is LongitudinalRipCut, the cutting element's location curve runs along the beam's
 * initial left-side normal (either sign), and there is exactly one cut face. That case goes to
 * CalculateForOneFace. When SeatCutParserParser is set, each resulting RipCut gets that parser's
 * first result as its AlternativeCut. A two-face path builds one RipCut per face around their
 * shared straight edge, and IsLongitudinalRipCutElement decides from element data whether an
 * element is such a cut.
 */
using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.Models;
using BrinoNo.Geometry.Extensions;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using BrinoNo.GeometryAnalyzer.Enums;
using System;
using BrinoNo.GeometryAnalyzer.GeometryParsers.Cuts;
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Geometry;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using BrinoNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using Autodesk.Revit.DB.Structure;
using BrinoNo.Utilities;

namespace BrinoNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RipCuts
{
	public class LongitudinalRipCutHundegerParser : ICutParser
	{
		DocumentContainer _docH;
		private ISolidExtractor _solidsExtractor;
		private IValueProvider<List<Solid>, List<FaceInfo>> _beamFacesCollector;
		private IBoundingPlanesParser _boundaryPlanesParser;

		/// <summary>
		/// Optional; when null, no AlternativeCut is assigned.
		/// </summary>
		public ICutParser SeatCutParserParser { get; set; }

        public LongitudinalRipCutHundegerParser(DocumentContainer docH, ICutParser seatCutParserParser)
		{
			_docH = docH;
			_solidsExtractor = new JoinedSolidExtractor();
			_beamFacesCollector = new SimpleFaceInfoCollectorFromSolids();
			_boundaryPlanesParser = new BoundingPlanesParser();
			SeatCutParserParser = seatCutParserParser;
		}

		/// <summary>
		/// Returns an empty list when any filter fails or anything throws, because the catch
		/// swallows all exceptions.
		/// </summary>
		public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
		{
			List<ICut> cuts = new List<ICut>();

			try
			{
				if(cut.Type == CutType.LongitudinalRipCut)
				{
					Curve cuttingElementCurve = cut.CuttingElement.GetLocationCurveCurve();

					// AreEqualInAnyDirection lets a curve pointing opposite to the left normal
					// pass as well.
					if(cuttingElementCurve != null &&
					   cuttingElementCurve.Direction().AreEqualInAnyDirection(beamM.BPInitial.Left.Normal))
					{
						if(CollectionUtils.IsNullOrEmptyIList(cut.CutFaces) == false)
						{
							if(cut.CutFaces.Count == 1)
							{
								cuts = CalculateForOneFace(beamM, cut);

								if(SeatCutParserParser != null)
								{
									foreach(ICut cutM in cuts)
									{
										if(cutM is RipCut ripCut)
										{
											// Runs once per RipCut with the same beam and CutInfo,
											// so every RipCut gets its own freshly computed
											// alternative.
											ripCut.AlternativeCut = SeatCutParserParser.Calculate(beamM, cut)?.FirstOrDefault();
										}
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

			return cuts;
		}

		/// <summary>
		/// Yields at most one RipCut; an empty list means a geometric step returned null or threw.
		/// </summary>
		public static List<ICut> CalculateForOneFace(IParsedElement beamM, CutInfo cut)
		{
			List<ICut> cuts = new List<ICut>();

			try
			{
				FaceInfo fi = cut.CutFaces[0];

				// A plane through the face point fi.C, parallel to the beam's right side. Cutting
				// the face plane with it gives the cut's trace line across the beam section.
				Plane plane = fi.C.NewPlane(beamM.BP.Right.Normal);

				Line cutCrossLineOnRightSidePlane = plane.Intersect(fi.P) as Line;

				if(cutCrossLineOnRightSidePlane != null)
				{
					// The side plane whose direction is closest in angle to the trace line is
					// taken as the plane the cut depth runs along.
					Plane planeAlongCutDepth = beamM.BP.FindSidePlaneBySmallestAngleToDir(cutCrossLineOnRightSidePlane.Direction, beamM.BP.Right.Normal);


					CutPosition positionM = beamM.BP.FindPositionByNormal(planeAlongCutDepth.Normal);

					if(positionM != CutPosition.None)
					{
						Plane leftPlane = null,
							  rightPlane = null;

						beamM.BP.FindLeftRightSidePlanesForCutPossition(planeAlongCutDepth, out leftPlane, out  rightPlane);

						if(leftPlane != null && rightPlane != null)
						{
							XYZ p1 = leftPlane.Intersect(cutCrossLineOnRightSidePlane, true);

							XYZ p2 = planeAlongCutDepth.Intersect(cutCrossLineOnRightSidePlane, true);

							// If the trace line has no intersection with the left plane, the plane
							// opposite the depth plane is tried instead.
							if(p1 == null)
							{
								Plane otherPlane = beamM.BP.FindPlaneByNormal(planeAlongCutDepth.Normal.Negate());
								p1 = otherPlane.Intersect(cutCrossLineOnRightSidePlane, true);
							}

							if(p1 != null && p2 != null)
							{
								// Once both points exist, the left plane becomes the cut position
								// plane, and the side opposite it becomes the reference side.
								positionM = beamM.BP.FindPositionByNormal(leftPlane.Normal);

								planeAlongCutDepth = leftPlane;

								Plane referenceSidePlane = beamM.BP.FindPlaneByNormal(planeAlongCutDepth.Normal.Negate());

								RipCut cutM = new RipCut(cut);
								cutM.Type = CutType.LongitudinalRipCut;
								cutM.CutPositionPlane = planeAlongCutDepth;
								cutM.Position = positionM;
								cutM.ReferenceSidePlane = referenceSidePlane;
								cutM.CutDatumPlane = fi.P;

								double workingAngleR
									   = planeAlongCutDepth.Normal.GetAngleOnPlane(fi.N,
																				   beamM.BP.Right,
																				   useBetween0And180Returns: false,
																				   isReturnValueInDegrees: false,
																				   roundAngle: true);

								//Hochkant
								if(workingAngleR > (Math.PI))
								{
									workingAngleR = workingAngleR - (2 * Math.PI);
								}
								//Flach
								else if(workingAngleR > (Math.PI / 2))
								{
									workingAngleR = workingAngleR - Math.PI;
								}

								cutM.Angle = workingAngleR;

								// Depth is the span of the trace line between the two side-plane
								// hits. The reference distance is taken from the depth-plane hit
								// p2.
								cutM.Depth = p1.DistanceTo(p2);
								cutM.DistanceFromReferenceSide = p2.DistanceTo(referenceSidePlane);

								cuts.Add(cutM);
							}
						}
					}
				}
			}
			catch(Exception)
			{
			}

			return cuts;
		}

        /// <summary>
        /// Needs two faces joined by a straight edge. GetVectorsOnConnectedFaces supplies one
        /// vector per face, pointing toward the side each face cuts. A face whose cut fails is
        /// skipped, so the list holds zero, one or two cuts.
        /// </summary>
        private List<ICut> CalculateDoubleCut(IParsedElement beamM, CutInfo cut)
		{
			List<ICut> cuts = new List<ICut>();

			try
			{
				FaceInfo leftFace = cut.CutFaces[0];
				FaceInfo rightFace = cut.CutFaces[1];

				Edge commonEdge = FaceInfo.GetConnectionEdge(leftFace, rightFace);
				if(commonEdge != null)
				{
					if(commonEdge.AsCurve() is Line)
					{
						XYZ v1 = null,
							v2 = null;

						FaceInfo.GetVectorsOnConnectedFaces(leftFace, rightFace,
															out v1, out v2,
															beamM.E.Document.Application.ShortCurveTolerance);

						if(v1 != null && v2 != null)
						{
							Curve commonEdgeCurve = commonEdge.AsCurve();

							RipCut leftFaceCut = CalculateLongitudinalRipCut(beamM, cut, leftFace,
																			 commonEdgeCurve, v1);

							if(leftFaceCut != null)
							{
								cuts.Add(leftFaceCut);
							}

							RipCut rightFaceCut = CalculateLongitudinalRipCut(beamM, cut, rightFace,
																			  commonEdgeCurve, v2);

							if(rightFaceCut != null)
							{
								cuts.Add(rightFaceCut);
							}
						}
					}
				}
			}
			catch(Exception)
			{
			}

			return cuts;
		}


		/// <summary>
		/// Per-face variant for the two-face path. The depth plane is found from toSideVector
		/// rather than from a trace line, the right plane is the reference side, and the angle is
		/// measured on the initial right side.
		/// </summary>
		private RipCut CalculateLongitudinalRipCut(IParsedElement beamM, CutInfo cut,
												   FaceInfo fi,
												   Curve connectionCurve,
												   XYZ toSideVector)
		{
			RipCut ripCut = null;

			try
			{
				Plane planeAlongCutDepth = beamM.BP
												.FindSidePlaneBySmallestAngleToDir(toSideVector, beamM.BP.Right.Normal);

				if(planeAlongCutDepth != null)
				{
					CutPosition positionM = beamM.BP.FindPositionByNormal(planeAlongCutDepth.Normal);

					if(positionM != CutPosition.None)
					{
						Plane leftPlane = null,
							  rightPlane = null;

						beamM.BP.FindLeftRightSidePlanesForCutPossition(planeAlongCutDepth, out leftPlane, out  rightPlane);
						if(leftPlane != null && rightPlane != null)
						{
							Line cutCrossLineOnRightSidePlane = planeAlongCutDepth.Intersect(fi.P) as Line;
							if(cutCrossLineOnRightSidePlane != null)
							{
								// The trace line must meet the beam's left side plane; otherwise
								// no RipCut is built and null is returned.
								XYZ p1 = beamM.BP.Left.Intersect(cutCrossLineOnRightSidePlane, true);

								XYZ p2 = beamM.BP.Left.Intersect(cutCrossLineOnRightSidePlane, true);

								if(p1 != null && p2 != null)
								{
									ripCut = new RipCut(cut);
									ripCut.Type = CutType.LongitudinalRipCut;
									ripCut.CutPositionPlane = planeAlongCutDepth;
									ripCut.Position = positionM;
									ripCut.ReferenceSidePlane = rightPlane;
									ripCut.CutDatumPlane = fi.P;

									double workingAngleR
										   = planeAlongCutDepth.Normal.GetAngleOnPlane(fi.N,
																					   beamM.BPInitial.Right,
																					   useBetween0And180Returns: false,
																					   isReturnValueInDegrees: false,
																					   roundAngle: true);

									//Hochkant
									if(workingAngleR > (Math.PI))
									{
										workingAngleR = workingAngleR - (2 * Math.PI);
									}
									//Flach
									else if(workingAngleR > (Math.PI / 2))
									{
										workingAngleR = workingAngleR - Math.PI;
									}

									ripCut.Angle = workingAngleR;

									// Depth is the distance from the depth plane to the midpoint
									// of the shared edge.
									ripCut.Depth = planeAlongCutDepth.DistanceTo(connectionCurve.MiddlePoint());
									ripCut.DistanceFromReferenceSide = p1.DistanceTo(rightPlane);
								}
							}
						}
					}
				}
			}
			catch(Exception)
			{
			}

			return ripCut;
		}

		/// <summary>
		/// True only when the lower-cased detail command name equals "longitudinal rip cut" and the
		/// "CNC Command Proceed" parameter reads 1. A null element, a missing parameter or any
		/// exception gives false.
		/// </summary>
		public static bool IsLongitudinalRipCutElement(Element e)
		{
			try
			{
				if(e != null)
				{
					if(CutsByDetailsHelperUtils.GetDetailCommandName(e, false, "bvx").ToLower() == "longitudinal rip cut")
					{
						return ParameterUtilsAc.GetParameter_InstanceOrType(e, "CNC Command Proceed")?.AsInteger() == 1;
					}

					return false;
				}
			}
			catch
			{
			}
			
			return false;
		}
	}
}
