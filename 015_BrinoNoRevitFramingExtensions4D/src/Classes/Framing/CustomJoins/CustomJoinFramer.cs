/*
 * Places the beams of a custom join at one end of a frame segment. UpdateSideProfileBeams first
 * passes the segment and its total beam count to RemoveAddSegmentFramingBeams. It then builds a
 * local depth direction and join normal at the start of the segment's profile curve and lets a
 * CustomJoinAnalyzer position each join item from an offset orientation point. Each analyzed item
 * goes to FrameEndsUpdater.AddBeamMaybe with a running index, and the segment's parameters are set
 * at the end. The WallFramingManager given at construction supplies the frame vectors, datum
 * plane, frame host and protection bounds.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.GeometryAnalyzer.ValueObjects;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile.ArcModel;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils.Elements.Beams;
using BrinoNo.Revit.FramingExtensions4D.Frame;
using BrinoNo.Revit.FramingExtensions4D.FramingJoins;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins {
    public class CustomJoinFramer {
        /// <summary>
        /// Shared by every call; its Frame, FrameHost, DatumPlane and ProtectionBounds are read
        /// while placing beams.
        /// </summary>
        private readonly WallFramingManager _wallFramingManager;

        public CustomJoinFramer(WallFramingManager wallFramingManager) {
            _wallFramingManager = wallFramingManager;
        }

        /// <summary>
        /// Side profile wedge for custom embed joints
        /// </summary>
        public void UpdateSideProfileBeams(BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingHost frameHost, Autodesk.Revit.DB.Document doc, BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.EndFrameSegment segment, Autodesk.Revit.DB.Level l, BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame totalWallFrame) {
            // Collects beams across all items of one call; it is passed to every AddBeamMaybe call
            // and dropped when the method returns.
            List<Element> removedBeams = new List<Element>();

            // A null segment or profile curve means nothing is changed, not even the parameters
            // set at the end.
            if(segment?.ProfileCurve != null) {
                // A cancelled progress run returns before the beam list is touched.
                if(Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser) {
                    return;
                }

                // The rotation flip stays false for custom joins, while dirLineOld is passed by
                // ref so AddBeamMaybe can carry it from one item to the next.
                bool useRotationFlip = false;
                Line dirLineOld = null;

                XYZ studDepthOffsetV;
                double depthOffset = totalWallFrame.GetSideOffset(segment.Side);

                // The depth direction is mirrored between the left end and the other end, so the
                // same positive offset points along opposite frame directions.
                if(segment.Side == FrameSide.Left) {
                    studDepthOffsetV = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                }
                else {
                    studDepthOffsetV = totalWallFrame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                }

                Element formWorkElement = null;
                XYZ beamStart = segment.ProfileCurve.GetStartPoint();

                int beamIndex = 0;

                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, FrameEndTypeUtils.GetTotalBeamCount(segment), doc);

                XYZ joinNormal = _wallFramingManager.Frame.CommonWallFrameInfo.FrameV.Normal;
                // Both initial vectors only seed this call; the returned X and Y vectors replace
                // them for all later steps.
                FrameBasePlaneVectors fv = FrameVectorsAtPoint.GetVectorsAtPointWhenConnectedToOtherFrame(frameHost, beamStart, studDepthOffsetV, joinNormal);

                studDepthOffsetV = fv.YVector;
                joinNormal = fv.XVector;


                FrameEndsCalculator frameEndsCalculator = new FrameEndsCalculator(_wallFramingManager);
                double leftFamilyOffset = frameEndsCalculator.GetSideFamilySymbolOffset(segment.Side, 0);


                // The orientation point lies (depthOffset - leftFamilyOffset) along the depth
                // direction from the profile start; with 0.5 and 0.1 it is 0.4 from beamStart.
                XYZ orientaionPoint = beamStart + studDepthOffsetV * depthOffset + studDepthOffsetV.Negate() * leftFamilyOffset;


                CustomJoinAnalyzer analyzer = new CustomJoinAnalyzer(segment.ConnectionConfig.CustomConnection, _wallFramingManager);
                List<CustomJoinItemAnalyzed> items = analyzer.AnalyzeEnd(orientaionPoint, studDepthOffsetV, joinNormal, segment.GetWallEnd(_wallFramingManager.FrameHost.ParentHost as Wall));

                foreach(CustomJoinItemAnalyzed item in items) {
                    // endValue is the item's distance from beamStart along the depth direction:
                    // its projected translation plus the same offset used for the orientation
                    // point, so a projection of 0.2 with offsets 0.5 and 0.1 gives 0.6.
                    double endValue = studDepthOffsetV.DotProduct(item.TranslationFromZeroXAxis) - leftFamilyOffset + depthOffset;

                    // Items that are not rotated keep the global X axis as their extrusion
                    // direction.
                    XYZ extrusionDirection = XYZ.BasisX;

                    if(item.Item.JoinItemDefinition.Rotate90) {

                        // Rotated items extrude against the analyzer's external axis only when
                        // they sit near the connected wall in the steel tool; every other rotated
                        // item extrudes against the join normal.
                        if(JoinItemRotatedPositionTypeUtils.IsPositionNearConnectedWall(item.Item.JoinItemDefinition.RotatedPosition) && GLOBAL_STATE.IsSteelTool()) {
                            extrusionDirection = analyzer.ExternalToConnectionAxis.Negate();
                        }
                        else {
                            extrusionDirection = joinNormal.Negate();
                        }

                    }

                    FrameEndsUpdater.AddBeamMaybe(_wallFramingManager.DatumPlane,frameHost, doc, segment, item.Symbol.Symbol, l, totalWallFrame, removedBeams, ref dirLineOld,
                                                                          studDepthOffsetV, endValue, ref formWorkElement,
                                                                        beamIndex, useRotationFlip,
                                                                        _wallFramingManager.ProtectionBounds,
                                                                        item.Item, item, null, item.TranslationFromXAxisToYAxis, extrusionDirection
                                                                        );

                    // The index follows the analyzer's item order, so each item fills the matching
                    // beam slot.
                    beamIndex++;
                }

                // Runs after the loop even when the analyzer returned no items.
                FrameEndsUpdater.SetBuildInPlaceAnLinkToWallParameters(segment, doc);
            }
        }


        
    }
}
