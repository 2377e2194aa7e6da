/*
 * Assigns siding numbers, and sometimes left/right brace-insert flags, to a frame's vertical
 * members. SortVerticalElements is the entry point: it picks a scheme from the frame's tool
 * settings and stud spacing type, gathers line/beam/segment entries, sorts them by start point
 * along a wall direction, and passes them to NumberVerticals, where members at the same position
 * share a number. When special stud numbering is off, NumberFrameSides then numbers the beams of
 * the two end segments. Every method either swallows exceptions or runs inside a caller's catch,
 * so a failure can leave numbering partly applied.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.Comparers;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Utilities;
using BrinoNo.Revit.FramingExtensions4D.Frame;
using static BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Features.Numbering
{
    public class VerticalElementNumbering
    {
        public VerticalElementNumbering()
        {
        }

        /// <summary>
        /// Any exception is swallowed here, so elements already numbered keep their new values and
        /// the rest keep their old ones.
        /// </summary>
        internal void SortVerticalElements(TotalFrame frame, Document doc)
        {
            try
            {
                FetchVerticalLinesAndBeamsSettings fetchVerticalLinesAndBeamsSettings = GetFetchSettings();

                // The insert flags are written only when formulas for wood elements are disabled,
                // because this flag is what is passed on as setInsertLeftRight.
                bool dontSetInsertLeftRight = frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements == false;

                bool setteAllVertialsPlanEndsToZero = frame.CommonWallFrameInfo.ToolsSettings.SpecialStudNumbering;

                // With special numbering and spacing from both sides, each side is numbered on its
                // own from its wall end inward. Left runs along LeftToRight and right along its
                // negation, so both sides start at 1 at their own end.
                if (frame.CommonWallFrameInfo.ToolsSettings.SpecialStudNumbering && (frame.CommonWallFrameInfo.StudSpacingType == SpacingType.Both || frame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth))
                {
                    bool TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;

                    //LEFT
                    NumberVerticals(GetVerticalLinesBeamsForStudsLeft(frame, doc, TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted).OrderBy(x => CurveUtils.GetEndPoint(x.SegmentLine, 0), new XYZ_ByDirectionComparer(frame.CommonWallFrameInfo.FrameV.LeftToRight)).ToList(), frame.CommonWallFrameInfo.FrameV.LeftToRight, dontSetInsertLeftRight);

                    //RIGHT
                    NumberVerticals(GetVerticalLinesBeamsForStudsRight(frame, doc, TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted).OrderBy(x => CurveUtils.GetEndPoint(x.SegmentLine, 0), new XYZ_ByDirectionComparer(frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate())).ToList(), frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), dontSetInsertLeftRight);

                    //OTHER NUMBERING
                    fetchVerticalLinesAndBeamsSettings.Studs = false;

                    var vertical = TotalFrameUtils.GetVerticalLinesAndBeams(frame, doc, null, fetchVerticalLinesAndBeamsSettings, true);

                    foreach (var item in vertical)
                    {
                        if (item.SegmentBeam != null)
                        {
                            ParameterUtilsAc.SetParameterValue(item.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, 0);
                            ParameterUtilsAc.SetParameterValue(item.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                            ParameterUtilsAc.SetParameterValue(item.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                        }
                    }
                }
                else
                {
                    // Default direction is left to right. With special numbering and End spacing,
                    // the count starts from the right end instead.
                    XYZ vector = frame.CommonWallFrameInfo.FrameV.LeftToRight;

                    if (frame.CommonWallFrameInfo.ToolsSettings.SpecialStudNumbering && frame.CommonWallFrameInfo.StudSpacingType == SpacingType.End)
                    {
                        vector = frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
                    }

                    // End studs, and vertical noggings on concrete floors, join the sequence only
                    // when special numbering is on.
                    fetchVerticalLinesAndBeamsSettings.FrameEnds = setteAllVertialsPlanEndsToZero;
                    fetchVerticalLinesAndBeamsSettings.VerticalNoggings = setteAllVertialsPlanEndsToZero && GLOBAL_STATE.IsFloorConcrete();
                    fetchVerticalLinesAndBeamsSettings.TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;


                    var topBottomCripple = TotalFrameUtils.GetVerticalLinesAndBeams(frame, doc, null, fetchVerticalLinesAndBeamsSettings, false);

                    // Entries without a line cannot be sorted by position, so they are dropped and
                    // keep their previous values.
                    var openings = topBottomCripple.Where(x => x.SegmentLine != null).ToList();

                    // Must run before sorting, because it replaces the lines the sort reads.
                    SetBlockCenterLineForEachBeam(frame, doc, openings);

                    XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(vector);
                    openings = openings.OrderBy(x => CurveUtils.GetEndPoint(x.SegmentLine, 0), comparer).ToList();



                    NumberVerticals(openings, vector, dontSetInsertLeftRight);
                }


                // True only when special stud numbering is off, so end studs are numbered
                // separately after the main sequence.
                if (!setteAllVertialsPlanEndsToZero == true)
                {
                    NumberFrameSides(frame, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For each segment UID, finds the first entry whose segment is not tagged as a side
        /// segment and takes that segment's profile line. That line is assigned to that entry and
        /// to every later entry in the group, so they sort and number as one position. Entries
        /// before it keep their own lines. An exception ends the pass for all remaining groups.
        /// </summary>
        private static void SetBlockCenterLineForEachBeam(TotalFrame frame, Document doc, List<LineBeamAndSegmentUID> vertical)
        {
            try
            {
                var group = vertical.GroupBy(x => x.SegmentUID);

                foreach (var seg in group)
                {
                    Line asd = null;
                    foreach (var item_seg in seg)
                    {
                        if (asd == null)
                        {
                            VerticalFrameSegment frame_seg = item_seg.GetVerticalSegment(frame, doc);

                            if (frame_seg.TMP_TAG != GLOBAL_PARAMETERS.TMP_SIDE_TAG)
                            {
                                asd = frame_seg?.ProfileCurve?.GetLine();
                            }
                        }

                        if (asd != null)
                        {
                            item_seg.SegmentLine = asd;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts from the all-off settings and turns on studs and top and bottom cripples. Callers
        /// may change the returned object, since a new one is built on each call.
        /// </summary>
        protected FetchVerticalLinesAndBeamsSettings GetFetchSettings()
        {
            FetchVerticalLinesAndBeamsSettings fetchVerticalLinesAndBeamsSettings = FetchVerticalLinesAndBeamsSettings.GetNoneSettings();
            fetchVerticalLinesAndBeamsSettings.OpeningSettings.None = false;

            fetchVerticalLinesAndBeamsSettings.Studs = true;
            fetchVerticalLinesAndBeamsSettings.OpeningSettings.TopCripple = true;
            fetchVerticalLinesAndBeamsSettings.OpeningSettings.BottomCripple = true;

            return fetchVerticalLinesAndBeamsSettings;
        }

        /// <summary>
        /// Walks an already sorted list. The counter grows only when the start point's signed
        /// distance from the previous entry, measured along startToEndDirection, is not zero within
        /// DoubleUtilities tolerance. For example, positions 0, 0, 1.2 and 2.4 get numbers 1, 1, 2,
        /// 3. Entries with no beam, added for deleted studs, still move the counter.
        /// </summary>
        private void NumberVerticals(List<LineBeamAndSegmentUID> vertical, XYZ startToEndDirection, bool setInsertLeftRight)
        {
            int verticalNumber = 0;

            XYZ prevLine = null;

            foreach (LineBeamAndSegmentUID line in vertical)
            {
                XYZ currentLine = CurveUtils.GetEndPoint(line.SegmentLine, 0);

                if (prevLine == null)
                {
                    verticalNumber++;
                }
                else
                {
                    double distanceTDn = prevLine.GetDistanceInVerctorWithSign(currentLine, startToEndDirection);

                    if (!DoubleUtilities.IsDoublesEqual(distanceTDn, 0))
                    {
                        verticalNumber++;
                    }
                }

                prevLine = currentLine;

                FramingParameterUtils.SetParameterValue(line.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, verticalNumber);

                // An even number sets insert-right true and insert-left false; an odd number does
                // the reverse.
                if (setInsertLeftRight)
                {
                    bool odd = verticalNumber % 2 == 0;
                    FramingParameterUtils.SetParameterValue(line.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, odd);
                    FramingParameterUtils.SetParameterValue(line.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, !odd);
                }
            }
        }

        /// <summary>
        /// Each end segment is numbered from 1 by plain position in the sorted list, with no
        /// merging of coincident members. The left end is sorted left to right and the right end
        /// right to left. A missing end segment throws here, and the caller's catch absorbs it.
        /// </summary>
        private void NumberFrameSides(TotalFrame totalWallFrame, Document doc)
        {
            List<LineBeamAndSegmentUID> headers = new List<LineBeamAndSegmentUID>();
            List<LineBeamAndSegmentUID> footers = new List<LineBeamAndSegmentUID>();

            EndFrameSegment endFrameSegment = totalWallFrame.GetLeftEndFrameSegment();

            foreach (FamilyInstance famIns in endFrameSegment.GetAllBeams(doc))
            {
                headers.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(famIns), endFrameSegment.UID, famIns, StudType.WallEndStud));
            }

            EndFrameSegment endFrameSegment2 = totalWallFrame.GetRightEndFrameSegment();

            foreach (FamilyInstance famIns in endFrameSegment2.GetAllBeams(doc))
            {
                footers.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(famIns), endFrameSegment.UID, famIns, StudType.WallEndStud));
            }

            XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight);
            headers = headers.OrderBy(x => CurveUtils.GetEndPoint(x.SegmentLine, 0), comparer).ToList();

            comparer = new XYZ_ByDirectionComparer(totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate());
            footers = footers.OrderBy(x => CurveUtils.GetEndPoint(x.SegmentLine, 0), comparer).ToList();

            // Header and footer counts are independent, so both ends start at 1.
            int verticalNumber = 1;

            foreach (var line in headers)
            {
                FramingParameterUtils.SetParameterValue(line.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, verticalNumber);
                verticalNumber++;
            }

            verticalNumber = 1;

            foreach (var line in footers)
            {
                FramingParameterUtils.SetParameterValue(line.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, verticalNumber);
                verticalNumber++;
            }
        }

        /// <summary>
        /// Collects left-side stud entries, then the left end segment's beams tagged as wall end
        /// studs. The caller sorts the combined list. On an exception, the entries gathered so far
        /// are returned.
        /// </summary>
        private List<LineBeamAndSegmentUID> GetVerticalLinesBeamsForStudsLeft(TotalFrame frame, Document doc, bool takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false)
        {
            List<LineBeamAndSegmentUID> linesAndBeams = new List<LineBeamAndSegmentUID>();

            try
            {
                foreach (VerticalFrameSegmentGroup item in frame.VerticalSegmentGroups.FindAll(x => x.Side == FrameSide.Left))
                {
                    foreach (VerticalFrameSegment verticalSegment in item.Segments)
                    {
                        List<FamilyInstance> beams = verticalSegment.GetAllBeams(doc);

                        // A segment with no beams is still listed with its profile line and a null
                        // beam, so its position still takes up a number.
                        if (takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted && !beams.Any())
                        {
                            linesAndBeams.Add(new LineBeamAndSegmentUID(verticalSegment.ProfileCurve.GetLine(), verticalSegment.UID, null, StudType.VerticalStud));
                        }

                        foreach (FamilyInstance item2 in beams)
                        {
                            linesAndBeams.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(item2), verticalSegment.UID, item2, StudType.VerticalStud));
                        }
                    }
                }

                EndFrameSegment endFrameSegment = frame.GetLeftEndFrameSegment();

                if (endFrameSegment != null)
                {
                    foreach (FamilyInstance fi in endFrameSegment?.GetAllBeams(doc))
                    {
                        linesAndBeams.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(fi), endFrameSegment.UID, fi, StudType.WallEndStud));
                    }
                }
            }
            catch
            {
            }

            return linesAndBeams;
        }

        /// <summary>
        /// Mirror of the left collector for right-side groups and the right end segment. It has the
        /// same partial-result behaviour on exceptions.
        /// </summary>
        private List<LineBeamAndSegmentUID> GetVerticalLinesBeamsForStudsRight(TotalFrame frame, Document doc, bool takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false)
        {
            List<LineBeamAndSegmentUID> linesAndBeams = new List<LineBeamAndSegmentUID>();

            try
            {
                foreach (VerticalFrameSegmentGroup item in frame.VerticalSegmentGroups.FindAll(x => x.Side == FrameSide.Right))
                {
                    foreach (VerticalFrameSegment verticalSegment in item.Segments)
                    {
                        List<FamilyInstance> beams = verticalSegment.GetAllBeams(doc);

                        // A segment with no beams is still listed with its profile line and a null
                        // beam, so its position still takes up a number.
                        if (takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted && !beams.Any())
                        {
                            linesAndBeams.Add(new LineBeamAndSegmentUID(verticalSegment.ProfileCurve.GetLine(), verticalSegment.UID, null, StudType.VerticalStud));
                        }

                        foreach (FamilyInstance item2 in beams)
                        {
                            linesAndBeams.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(item2), verticalSegment.UID, item2, StudType.VerticalStud));
                        }
                    }
                }

                EndFrameSegment endFrameSegment = frame.GetRightEndFrameSegment();

                if (endFrameSegment != null)
                {
                    foreach (FamilyInstance fi in endFrameSegment?.GetAllBeams(doc))
                    {
                        linesAndBeams.Add(new LineBeamAndSegmentUID(LocationUtils.GetLocationCurveLineAsCopy(fi), endFrameSegment.UID, fi, StudType.WallEndStud));
                    }
                }
            }
            catch
            {
            }

            return linesAndBeams;
        }
    }
}
