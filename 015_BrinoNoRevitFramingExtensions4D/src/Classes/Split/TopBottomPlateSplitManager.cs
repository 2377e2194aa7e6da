/*
 * Lets the user split one top or bottom plate, pad or cover at a chosen stud, and removes such
 * splits again. PromptToSplitTopBottomPlate picks a stud and then a plate, and hands them to
 * Split. Split finds which profile segment holds the plate and builds a SegmentSplitInfo through
 * the stud. It runs that split through AutoPlateSplitter, appends the returned splits to the
 * frame, then runs a shortening update for the segment kind and a full frame update.
 * PromtToDeleteSplits removes nogging splits and TopBottomPlateSplit records, resets the lengthen
 * parameters of all top and bottom plates, regenerates the document and updates each affected
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.FramingExtensions4D.Classes.Actions;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.StudPlateRules.Portal;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using BrinoNo.Revit.FramingExtensions4D.Classes.Mark;
using BrinoNo.Revit.FramingExtensions4D.Classes.Profile;
using BrinoNo.Revit.FramingExtensions4D.Classes.Selection;
using BrinoNo.Revit.FramingExtensions4D.Classes.Services.Search;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit;
using BrinoNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Class used to split top and bottom plates of the frame
    /// </summary>
    public class TopBottomPlateSplitManager
    {
        public TopBottomPlateSplitManager()
        {
        }

        /// <summary>
        /// Method to split top/bottom plates or pad/cover on their stud splits
        /// </summary>
        /// <param name="frameHost"></param>
        /// <param name="frame"></param>
        /// <param name="stud"></param>
        /// <param name="plate"></param>
        public void Split(FramingHost frameHost, TotalFrame frame, FamilyInstance stud, FamilyInstance plate)
        {
            // Any exception ends the method silently. Splits already appended to the frame before
            // the failure stay in place.
            try
            {
                if (frame != null && plate != null && stud != null)
                {
                    // Stays 0 for top and bottom plates. For covers and pads, GetSegment sets it
                    // to the plate count of the associated plate segment, so pad and cover numbers
                    // follow the plate numbers. With two bottom plates, the first pad gets number
                    // 2.
                    int plateCountOffset = 0;
                    StudType studType;
                    //try to find hosting segment for plate (either bottom or/or top segments or pads or covers
                    ProfileSegment segment = GetSegment(frame, plate, ref plateCountOffset, out studType);

                    // A null segment means the plate was not found in any of the four segment
                    // kinds, and nothing is changed.
                    if (segment != null)
                    {
                        //get location of split
                        Line line = stud.GetLocationCurveLineAsCopy();

                        // The plane is built from the frame's start-to-end direction and the
                        // stud's start point. OneWithNumber limits the split to the plate named by
                        // the PlateNumber setting.
                        SegmentSplitInfo split = new SegmentSplitInfo
                        {
                            SplitPlateType = SplitPlateTypes.OneWithNumber,
                            SplitReason = SplitReasons.TopBottomPlateSplit,
                            SplitPlane = new FrameDatumPlane(frameHost, PlaneUtils.NewPlane(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), line.GetEndPoint(0)))
                        };

                        // The runtime type of the segment decides whether the split is flagged for
                        // the bottom or the top side.
                        if (segment is BottomProfileSegment)
                        {
                            split.Settings.Add(SettingsConstants.SplitBottom, true);
                        }
                        else
                        {
                            split.Settings.Add(SettingsConstants.SplitTop, true);
                        }
                        split.Settings.Add(SettingsConstants.SplitingStudUID, stud.UniqueId);

                        // The index is looked up among the segment's beams together with their
                        // already split pieces, so a piece of a split plate maps to its original
                        // beam. If the plate is not found, FindIndex gives -1 and the number
                        // becomes offset minus one.
                        int plateNumber = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.FindIndex(x => x.GetBeamAndSplittedBeams(frameHost.Document).Any(y => y.Id == plate.Id)) + plateCountOffset;
                        split.Settings.Add(SettingsConstants.PlateNumber, plateNumber);

                        AutoSplitSettings autoSplitSettings = new AutoSplitSettings(frame.CommonWallFrameInfo.ToolsSettings, studType.IsTopCoverOrBottomPad());

                        // Set to zero before the calculation, overriding whatever the tool
                        // settings supplied.
                        autoSplitSettings.SplitFromEndPoint = 0;
                        split.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplit, true);

                        // Only the returned list is added to the frame, so the split built above
                        // reaches the frame only if it is in that list.
                        List<SegmentSplitInfo> mirroredSplits = AutoPlateSplitter.CalculateAdditionalDataAndMirroredSplits(autoSplitSettings,
                                                                                         new List<SegmentSplitInfo>
                                                                                         {
                                                                                             split
                                                                                         }); //update other splits

                        // Existing splits are kept, so repeated calls add further records.
                        frame.SplitsOfFrame.Splits.AddRange(mirroredSplits);

                        // Update main
                        FramingUpdater framingUpdater = new FramingUpdater(frameHost, frame);

                        // The shortening update is chosen by segment kind and stud type and runs
                        // before the full frame update.
                        if (segment is BottomProfileSegment)
                        {
                            //shorten first and last 
                            if (studType == StudType.BottomPad)
                            {
                                framingUpdater.ShortBottomPadUpdate(frame, true);
                            }
                            else
                            {
                                framingUpdater.ShortBottomPlatesUpdate(frame, true);
                            }
                        }
                        else
                        {
                            if (studType == StudType.TopCover)
                            {
                                framingUpdater.ShortTopCoverPlatesUpdate(frame, true);
                            }
                            else
                            {
                                framingUpdater.ShortTopPlatesUpdate(frame, true);
                            }
                        }

                        framingUpdater.UpdateFrame(frame, true);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Find segment that has provided plate inside
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="plate"></param>
        /// <param name="studType"></param>
        /// <returns></returns>
        private static ProfileSegment GetSegment(TotalFrame frame, FamilyInstance plate, ref int plateCountOffset, out StudType studType)
        {
            // Covers the out parameter on every path, although every path later overwrites it.
            studType = StudType.INVALID;

            // All four searches run on each call, whichever of them finds the plate.
            ProfileSegment segment = frame.SearchTopProfileSegmentForRealBeam(plate.UniqueId);
            ProfileSegment bottomSegment = frame.SearchBottomProfileSegmentForRealBeam(plate.UniqueId);
            ProfileSegment topCover = frame.SearchTopPadSegmentForRealBeam(plate.UniqueId);
            ProfileSegment bottomPad = frame.SearchBottomPadSegmentForRealBeam(plate.UniqueId);

            ProfileSegment currentSegment = segment; //for updating 
            // The priority is top plate, bottom plate, top cover, then bottom pad. If nothing
            // matches, the method returns null with studType left as TopStud.
            studType = StudType.TopStud;

            if (currentSegment == null && bottomSegment != null)
            {
                currentSegment = bottomSegment; //for updating 
                studType = StudType.BottomStud;
            }

            if (currentSegment == null && topCover != null)
            {
                currentSegment = topCover; //for updating 
                // The count of plates in the top plate segment tied to this cover becomes the
                // numbering offset for the cover.
                plateCountOffset = PlateFrameExtensionUtils.GetPlateCount(frame, ProfileSegmentUtils.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, topCover, StudType.TopCover), StudTypeUtilities.GetTopBottomPlateFromPadCover(StudType.TopCover));
                studType = StudType.TopCover;
            }

            if (currentSegment == null && bottomPad != null)
            {
                currentSegment = bottomPad; //for updating 
                plateCountOffset = PlateFrameExtensionUtils.GetPlateCount(frame, ProfileSegmentUtils.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, bottomPad, StudType.BottomPad), StudTypeUtilities.GetTopBottomPlateFromPadCover(StudType.BottomPad));
                studType = StudType.BottomPad;
            }

            return currentSegment;
        }

        /// <summary>
        /// Method to delete nogging splits and top/bottom plate splits on selected panels
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <param name="deleteNoggingSplits"></param>
        /// <returns></returns>
        public static Result PromtToDeleteSplits(UIDocument uiDoc, bool deleteNoggingSplits = true)
        {
            List<WallAndFrames> hostsAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "", false, false, false, false, false, true);

            if (hostsAndFrames.Any())
            {
                foreach (WallAndFrames wallAndFrams in hostsAndFrames)
                {
                    // Arc walls are skipped entirely.
                    if (!wallAndFrams.IsArc())
                    {
                        foreach (TotalFrame frame in wallAndFrams.Frames)
                        {
                            // True only when nogging splits were deleted. The block below can
                            // still mark the frame for update.
                            bool updated = NoggingSplitManager.DeleteNoggingSplits(frame);

                            // Any frame with a split list is marked for update, even when it holds
                            // no TopBottomPlateSplit records.
                            if (frame.SplitsOfFrame?.Splits != null)
                            {
                                updated = true;
                                frame.SplitsOfFrame.Splits.RemoveAll(split => split.SplitReason == SplitReasons.TopBottomPlateSplit); //remove previous plate splits 

                                List<FamilyInstance> plateInfos = frame.GetAllBottomPlateBeams(uiDoc.Document);
                                // Lengthening is reset to 0 on every bottom and top plate of the
                                // frame, not just on plates that had a removed split.
                                plateInfos.ForEach(x => ParameterUtilsAc.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, 0));
                                plateInfos.ForEach(x => ParameterUtilsAc.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, 0));

                                List<FamilyInstance> topPlateInfos = frame.GetAllTopPlateBeams(uiDoc.Document);
                                topPlateInfos.ForEach(x => ParameterUtilsAc.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, 0));
                                topPlateInfos.ForEach(x => ParameterUtilsAc.SetParameterValue(x, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, 0));

                                // Regenerates so the zeroed parameters are in the model before the
                                // frame update reads it.
                                uiDoc.Document.RegenerateDocument();
                            }

                            if (updated)
                            {
                                FramingUpdater framingUpdater = FramingUpdater.GetUpdaterForFrame(wallAndFrams.FrameHost, frame);

                                // The progress display is started again for each updated frame.
                                FramingUpdater.StartProgress(true, "", true);
                                bool wasSuccess = framingUpdater.UpdateFrame(frame, true);
                                if (!wasSuccess)
                                {
                                    // The method returns, with Cancelled, at the first frame whose
                                    // update fails, so later frames and walls are not processed.
                                    return Result.Cancelled;
                                }
                            }
                        }
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Prompts to select plate and stud to split plate on those splits 
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>

        public static Result PromptToSplitTopBottomPlate(UIDocument uiDoc)
        {
            try
            {
                // Limits the first pick to vertical joist or stud lines.
                ISelectionFilter selectionFilter = new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document);

                FamilyInstance stud;
                WallAndFrames wallAndFramesForSelectedStud = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc,out stud
                    , FramingLocalizationUtils.GetString("messagePickStudForPlateSplit"), selectionFilter, true, false, true);
                uiDoc.ClearSelection();

                if (wallAndFramesForSelectedStud != null && !wallAndFramesForSelectedStud.IsArc())
                {
                    TotalFrame selectedFrame = wallAndFramesForSelectedStud.GetFrameOfElement(stud.UniqueId);

                    // Without a main layer, the host's structure-changed handler runs and no split
                    // is made.
                    if (selectedFrame.LayerInfo.MainLayer == null)
                    {
                        wallAndFramesForSelectedStud.FrameHost.FrameHostStructureChanged();
                        return Result.Cancelled;
                    }

                    XYZ point;
                    // The second pick is limited to top and bottom plates of the frames on the
                    // stud's host.
                    FamilyInstance plate = StudSelectionManager.GetSingleStud(uiDoc, wallAndFramesForSelectedStud.Frames, out point, FramingLocalizationUtils.GetString("messageSelectTopBottomPlateForSplit"), new OnlyTopBottomPlateSelectionFilter(wallAndFramesForSelectedStud.Frames));
                    if (plate != null)
                    {
                        // The plate's own frame is the one split and updated. The stud's frame is
                        // used only for the main layer check above.
                        TotalFrame plateFrame = wallAndFramesForSelectedStud.GetFrameOfElement(plate.UniqueId);

                        TopBottomPlateSplitManager topBottomPlateSplitManager = new TopBottomPlateSplitManager();
                        topBottomPlateSplitManager.Split(wallAndFramesForSelectedStud.FrameHost, plateFrame, stud, plate);
                    }
                }
            }
            catch
            {
            }

            // Succeeded is returned even when a pick gave nothing, no split was made, or an
            // exception was caught.
            return Result.Succeeded;
        }
    }
}
