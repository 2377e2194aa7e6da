/*
 * Builds the beams of a custom T join along the center segment of a T connection. CreateUpdate
 * either removes all of the segment's beams when its line hits an opening box, or passes the
 * segment and the custom definition's beam count to RemoveAddSegmentFramingBeams. It then derives
 * a local frame from the connector wall's core-layer curve, optionally moved onto a layer split
 * plane. A CustomJoinAnalyzer positions each join item, and TJoinUpdater.AddBeamMaybe places it.
 * It returns true only when the user cancels the progress bar; every other path, including a
 * caught exception, returns false.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.CompoundStructureExtensions.Utilities;
using BrinoNo.Geometry;
using BrinoNo.Revit.Extentions.Calculate.Intersections;
using BrinoNo.Revit.FramingExtensions4D.Classes.Bounding;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils.Elements.Beams;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins {
    /// <summary>
    /// Framer for T joins for frames defined by 3 or more points
    /// </summary>
    public class CustomTJoinFramer {
        /// <summary>
        /// Exceptions are swallowed by the outer catch, so beams added before a failure remain and
        /// the caller only sees false.
        /// </summary>
        public bool CreateUpdate(FramingHost frameHost, Document doc, TotalFrame totalWallFrame, TJoinInfo tJoinInfo, Level l,
            List<OrientedXYZBox> openingBoxes, HostObjectProfileInLayer currentWallProfile, SegmentSplitInfo layerGapAsTJoin)
        {
            try {
                VerticalFrameSegment centerSegment = tJoinInfo.CenterSegment;
                if (centerSegment?.ProfileCurve != null) {
                    // if start or end of whole segment line is intersecting opening boxes then line will be removed
                    bool isIntersecting = OrientedXyzBoxUtils.IsLineIntersectingBoxes(centerSegment.ProfileCurve.GetLine(), openingBoxes);
                    if (!isIntersecting) {
                        int beamIndex = 0;
                        // The count comes from the custom connection definition, not from the
                        // segment, so it matches the number of analyzed items.
                        int totalBeamCount = tJoinInfo.ConnectionConfig.CustomConnection.Definition.GetTotalBeamCount();
                        UtilsWallPlus.RemoveAddSegmentFramingBeams(centerSegment, totalBeamCount, doc);
                        // When a split plane is set, the profile curve is moved onto it before pt1
                        // and pt2 are read, so both endpoints lie on that plane.
                        if (layerGapAsTJoin?.SplitPlane != null) {
                            centerSegment.ProfileCurve.SetCurve(layerGapAsTJoin.SplitPlane.PushCurveOnPlane(centerSegment.ProfileCurve.GetCurve()));
                        }
                        XYZ pt1 = centerSegment.ProfileCurve.GetStartPoint();
                        XYZ pt2 = centerSegment.ProfileCurve.GetEndPoint();

                        Wall connectorWall = tJoinInfo.GetConnectorWall(doc);

                        double localOffset;
                        Curve coreLayerCurve = connectorWall.GetCoreLayerCurve(out localOffset);

                        // Any split info replaces the core-layer offset with its SplitOffset, even
                        // when it has no plane; only the curve move needs the plane.
                        if (layerGapAsTJoin != null) {
                            localOffset = layerGapAsTJoin.SplitOffset;
                            if (layerGapAsTJoin.SplitPlane != null) {
                                coreLayerCurve = layerGapAsTJoin.SplitPlane.PushCurveOnPlane(coreLayerCurve);
                            }
                        }

                        XYZ xVector;
                        XYZ zVector;

                        // default projection Zx
                        TJoinUpdater.GetPuschVectors(frameHost, totalWallFrame, pt1, coreLayerCurve, out xVector, out zVector);

                        // Arc-shaped hosts use the push Z vector as the frame normal and keep the
                        // X vector from GetPuschVectors.
                        XYZ frameNormal = frameHost.Fv.Normal;

                        if (LocationUtils.GetLocationCurveCurve(frameHost.ParentHost) is Arc) {
                            frameNormal = zVector;
                        }
                        else {
                            // align X to other wall left and up in Y (same as tjoin without custom)
                            XYZ yVector = zVector.CrossProduct(XYZ.BasisZ);
                            // For straight hosts X becomes the frame's LeftToRight or its
                            // negation, chosen by yVector = zVector × Z; for zVector (1,0,0) this
                            // gives (0,-1,0).
                            if (yVector.IsVectorPointingToSide(frameHost.Fv.LeftToRight)) {
                                xVector = frameHost.Fv.LeftToRight;
                            }
                            else {
                                xVector = frameHost.Fv.LeftToRight.Negate();
                            }
                        }


                        // Cancelling here returns true after the segment's beam list was already
                        // adjusted but before any item is placed.
                        if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser) {
                            return true;
                        }



                        // wall depth

                        double woodWidth = currentWallProfile.GetCurrentLayerWidth();

                        // The orientation point is pt1 moved half the local offset against X; an
                        // offset of 0.4 shifts it 0.2.
                        XYZ orientaionPoint = pt1 + xVector.Negate() * localOffset / 2.0;

                        // The analyzer is given the current layer's width so item sizes follow
                        // that layer.
                        CustomJoinAnalyzer analyzer = new CustomJoinAnalyzer(tJoinInfo.ConnectionConfig.CustomConnection, woodWidth, doc);
                        List<CustomJoinItemAnalyzed> items = analyzer.AnalyzeT(orientaionPoint, xVector, frameNormal, zVector, localOffset);

                        foreach(var item in items) {
                            // add to particular curve at  start and end
                            var pt1Translated = orientaionPoint.Add(item.TranslationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);
                            var pt2Translated = orientaionPoint.Add(item.TranslationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);

                            bool rotate90 = item.Item.JoinItemDefinition.Rotate90;

                            // Extrusion follows the frame's LeftToRight, except on arc hosts where
                            // it follows the X vector of this join.
                            XYZ extrusionDirection = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                            
                            if(LocationUtils.GetLocationCurveCurve(frameHost.ParentHost) is Arc) {
                                extrusionDirection = xVector;
                            }
                            
                            XYZ normalV = zVector;


                            XYZ yzVector = normalV;

                            // In the wood tool the YZ vector is the reversed frame normal;
                            // otherwise it equals the push Z vector.
                            if(GLOBAL_STATE.IsWoodTool()) {
                                yzVector = frameHost.Fv.Normal.Negate();
                            }

                            // Besides the raw points, their projections onto the current layer's
                            // profile plane are passed as separate arguments.
                            TJoinUpdater.AddBeamMaybe(frameHost, openingBoxes, frameHost.ParentHost as Wall, doc, totalWallFrame, item.Symbol.Symbol, l, centerSegment,
                                beamIndex, ref pt1Translated, ref pt2Translated, tJoinInfo, woodWidth, localOffset, null, currentWallProfile.ProfilePlane.PointProjectionOnPlane(pt1Translated),
                                currentWallProfile.ProfilePlane.PointProjectionOnPlane(pt2Translated), extrusionDirection, normalV, item, yzVector);
                            // The index follows the analyzer's item order so each item fills its
                            // own beam slot.
                            beamIndex++;
                        }
                    }
                    else {
                        // if pt1, pt2 intersecting opening boxes the line will be removed
                        centerSegment.ProfileCurve.RemoveAllBeams(doc);
                    }
                }
            }
            catch { }
            // Reached on success, on a skipped segment and after a caught exception alike.
            return false;
        }
    }
}
