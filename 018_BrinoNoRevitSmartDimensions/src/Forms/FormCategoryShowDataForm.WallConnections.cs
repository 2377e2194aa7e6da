/*
 * Finds the walls joined to a master wall at its ends or crossing it, and turns them into
 * dimension points and references on the form. GetWallEndsIfConnectedByEndAndOtherSideSelected and
 * IsWallEndsConnectedToOtherSide look up the wall at each end through ConnectingByStartPoint and
 * ConnectingByEndPoint. Those two rest on the mutual join checks IsWallConnectingByEnd0 and
 * IsWallConnectingByEnd1, which read LocationCurve joins. AddMasterWallsJoinedWalls,
 * AddIntersectingWalls and RemoveMasterWallsJoinedWalls build the joinedWalls list these methods
 * read. PickDimensionPoint, GetSelectedDimensionLine and SetSideInformationBySelectedDimensionLine
 * fill the form fields pickedDimensionPoint, pickedSideOrientation, sidePoint and
 * selectedDimension. GetSelectedDimensionLine also needs oneOfMultipleWall to be set first.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.SmartDimensions.Common.Filters;
using BrinoNo.Revit.SmartDimensions.Common;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.Exceptions;
using System.Drawing;
using BrinoNo.Revit.UnitUtilities;
#endregion

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns at most one DimensionedElement per end of the master wall, for the wall joined
        /// at that end. A wall counts only if its direction is not almost equal to the master's.
        /// The list is empty when neither end is joined, when wallCenterLines is false, or when
        /// GetWallCenterLine fills in no point and reference.
        /// </summary>
        private List<DimensionedElement> GetWallEndsIfConnectedByEndAndOtherSideSelected(Wall masterWall, List<Wall> joinedWalls, bool shiftToWallOrientationSide, Line shiftedLine)
        {

            List<DimensionedElement> pointsAndReferences = new List<DimensionedElement>();

            Wall connectedWall1 = null;
            Wall connectedWall2 = null;

            // Each lookup gives the first wall in joinedWalls that passes the mutual join test for
            // that end, or null. So the order of joinedWalls decides which wall wins when more
            // than one qualifies.
            connectedWall1 = ConnectingByStartPoint(masterWall, joinedWalls);
            connectedWall2 = ConnectingByEndPoint(masterWall, joinedWalls);

            if (connectedWall1 != null)
            {
                Line masterWallLocationLine = GetLocationLineFromWall(masterWall);
                Line wall1LocationLine = GetLocationLineFromWall(connectedWall1);

                // Unit vectors from end 0 to end 1 of each location line. Because the comparison
                // is by direction, a wall drawn the opposite way is not "almost equal". For
                // example, with the master along (1,0,0), a wall along (0,1,0) or (-1,0,0) is
                // processed, and one along (1,0,0) is skipped.
                XYZ masterWallLocationLineDirection = (masterWallLocationLine.GetEndPoint(1) - masterWallLocationLine.GetEndPoint(0)).Normalize();
                XYZ wall1LocationLineDirection = (wall1LocationLine.GetEndPoint(1) - wall1LocationLine.GetEndPoint(0)).Normalize();

                if (shiftToWallOrientationSide)
                {
                    if (wall1LocationLineDirection.IsAlmostEqualTo(masterWallLocationLineDirection))
                    {

                    }
                    else
                    {
                        // wallCenterLines is a form field; when it is false, no reference is
                        // produced for this end.
                        if (wallCenterLines)
                        {
                            XYZ emptyPoint = null;
                            Reference emptyReference = null;
                            // Placeholder with a null point and a null reference.
                            // GetWallCenterLine fills it through ref, and the check below decides
                            // whether it was filled.
                            PointAndReference wall1CenterLine = new PointAndReference(emptyPoint, emptyReference);

                            XYZ shiftedStart = new XYZ(0, 0, 0);
                            XYZ shiftedEnd = new XYZ(0, 0, 0);
                            // The endpoints of shiftedLine go through FixShiftedToSideLinePoints
                            // twice, the second pass taking the output of the first. The final p1
                            // and p2 bound the line that is handed to GetWallCenterLine for the
                            // connected wall.
                            FixShiftedToSideLinePoints(shiftedLine.GetEndPoint(0), shiftedLine.GetEndPoint(1), ref shiftedStart, ref shiftedEnd);

                            XYZ p1 = new XYZ(0, 0, 0);
                            XYZ p2 = new XYZ(0, 0, 0);
                            FixShiftedToSideLinePoints(shiftedStart, shiftedEnd, ref p1, ref p2);

                            Line connecterdWall1_EndLine = LineUtils.NewLineBound(p1, p2);

                            GetWallCenterLine(connectedWall1, connecterdWall1_EndLine, ref wall1CenterLine);

                            // The wall is added only when both a point and a reference came back.
                            // Otherwise this end adds nothing.
                            if (wall1CenterLine != null && wall1CenterLine.Point != null && wall1CenterLine.ReferenceAPI != null)
                            {
                                // The element is keyed by the connected wall's id and category id.
                                // It carries the one center-line point and reference, with null
                                // for the third argument.
                                DimensionedElement newDimensionedElement = new DimensionedElement(connectedWall1.Id, connectedWall1.Category.Id);
                                newDimensionedElement.AddPointAndReference(wall1CenterLine.Point, wall1CenterLine.ReferenceAPI, null);
                                pointsAndReferences.Add(newDimensionedElement);
                            }

                        }
                    }
                }
                else
                {
                    // In this branch the same direction test applies, but the points are prepared
                    // with FixShiftedToSideLinePointsPlius instead.
                    if (!wall1LocationLineDirection.IsAlmostEqualTo(masterWallLocationLineDirection))
                    {
                        if (wallCenterLines)
                        {
                            XYZ emptyPoint = null;
                            Reference emptyReference = null;
                            PointAndReference wall1CenterLine = new PointAndReference(emptyPoint, emptyReference);

                            XYZ shiftedStart = new XYZ(0, 0, 0);
                            XYZ shiftedEnd = new XYZ(0, 0, 0);
                            // Two passes again, this time through the Plius variant, chained the
                            // same way as in the orientation-side branch.
                            FixShiftedToSideLinePointsPlius(shiftedLine.GetEndPoint(0), shiftedLine.GetEndPoint(1), ref shiftedStart, ref shiftedEnd);

                            XYZ p1 = new XYZ(0, 0, 0);
                            XYZ p2 = new XYZ(0, 0, 0);
                            FixShiftedToSideLinePointsPlius(shiftedStart, shiftedEnd, ref p1, ref p2);

                            Line connecterdWall1_EndLine = LineUtils.NewLineBound(p1, p2);

                            GetWallCenterLine(connectedWall1, connecterdWall1_EndLine, ref wall1CenterLine);

                            if (wall1CenterLine != null && wall1CenterLine.Point != null && wall1CenterLine.ReferenceAPI != null)
                            {
                                DimensionedElement newDimensionedElement = new DimensionedElement(connectedWall1.Id, connectedWall1.Category.Id);
                                newDimensionedElement.AddPointAndReference(wall1CenterLine.Point, wall1CenterLine.ReferenceAPI, null);
                                pointsAndReferences.Add(newDimensionedElement);
                            }


                        }
                    }
                }

            }
            // The end-1 wall is handled the same way as the start wall and appended after it, so a
            // start result always comes first in the list.
            if (connectedWall2 != null)
            {
                Line masterWallLocationLine = GetLocationLineFromWall(masterWall);
                Line wall2LocationLine = GetLocationLineFromWall(connectedWall2);

                XYZ masterWallLocationLineDirection = (masterWallLocationLine.GetEndPoint(1) - masterWallLocationLine.GetEndPoint(0)).Normalize();
                XYZ wall2LocationLineDirection = (wall2LocationLine.GetEndPoint(1) - wall2LocationLine.GetEndPoint(0)).Normalize();

                if (shiftToWallOrientationSide)
                {
                    if (wall2LocationLineDirection.IsAlmostEqualTo(masterWallLocationLineDirection))
                    {

                    }
                    else
                    {
                        if (wallCenterLines)
                        {
                            XYZ emptyPoint = null;
                            Reference emptyReference = null;
                            PointAndReference wall2CenterLine = new PointAndReference(emptyPoint, emptyReference);

                            XYZ shiftedStart = new XYZ(0, 0, 0);
                            XYZ shiftedEnd = new XYZ(0, 0, 0);
                            FixShiftedToSideLinePoints(shiftedLine.GetEndPoint(0), shiftedLine.GetEndPoint(1), ref shiftedStart, ref shiftedEnd);

                            XYZ p1 = new XYZ(0, 0, 0);
                            XYZ p2 = new XYZ(0, 0, 0);
                            FixShiftedToSideLinePoints(shiftedStart, shiftedEnd, ref p1, ref p2);

                            Line connecterdWall2_EndLine = LineUtils.NewLineBound(p1, p2);

                            GetWallCenterLine(connectedWall2, connecterdWall2_EndLine, ref wall2CenterLine);

                            if (wall2CenterLine != null && wall2CenterLine.Point != null && wall2CenterLine.ReferenceAPI != null)
                            {
                                DimensionedElement newDimensionedElement = new DimensionedElement(connectedWall2.Id, connectedWall2.Category.Id);
                                newDimensionedElement.AddPointAndReference(wall2CenterLine.Point, wall2CenterLine.ReferenceAPI, null);
                                pointsAndReferences.Add(newDimensionedElement);
                            }

                        }
                    }
                }
                else
                {
                    if (!wall2LocationLineDirection.IsAlmostEqualTo(masterWallLocationLineDirection))
                    {
                        if (wallCenterLines)
                        {
                            XYZ emptyPoint = null;
                            Reference emptyReference = null;
                            PointAndReference wall2CenterLine = new PointAndReference(emptyPoint, emptyReference);

                            XYZ shiftedStart = new XYZ(0, 0, 0);
                            XYZ shiftedEnd = new XYZ(0, 0, 0);
                            FixShiftedToSideLinePointsPlius(shiftedLine.GetEndPoint(0), shiftedLine.GetEndPoint(1), ref shiftedStart, ref shiftedEnd);

                            XYZ p1 = new XYZ(0, 0, 0);
                            XYZ p2 = new XYZ(0, 0, 0);
                            FixShiftedToSideLinePointsPlius(shiftedStart, shiftedEnd, ref p1, ref p2);

                            Line connecterdWall2_EndLine = LineUtils.NewLineBound(p1, p2);

                            GetWallCenterLine(connectedWall2, connecterdWall2_EndLine, ref wall2CenterLine);

                            if (wall2CenterLine != null && wall2CenterLine.Point != null && wall2CenterLine.ReferenceAPI != null)
                            {
                                DimensionedElement newDimensionedElement = new DimensionedElement(connectedWall2.Id, connectedWall2.Category.Id);
                                newDimensionedElement.AddPointAndReference(wall2CenterLine.Point, wall2CenterLine.ReferenceAPI, null);
                                pointsAndReferences.Add(newDimensionedElement);
                            }

                        }
                    }
                }

            }

            return pointsAndReferences;
        }
        /// <summary>
        /// Returns true only when each end of the master wall either has no joined wall or is
        /// joined to a wall whose direction is not almost equal to the master's. For example, if
        /// both ends are free the result is true. If the start is joined to a wall running in the
        /// same direction, the result is false.
        /// </summary>
        private bool IsWallEndsConnectedToOtherSide(Wall masterWall, List<Wall> joinedWalls, bool shiftToWallOrientationSide, Line shiftedLine)
        {
            List<DimensionedElement> pointsAndReferences = new List<DimensionedElement>();

            Wall connectedWall1 = null;
            Wall connectedWall2 = null;

            // Uses the same end lookups as GetWallEndsIfConnectedByEndAndOtherSideSelected, so
            // both methods agree on which wall sits at each end.
            connectedWall1 = ConnectingByStartPoint(masterWall, joinedWalls);
            connectedWall2 = ConnectingByEndPoint(masterWall, joinedWalls);

            bool connection1Different = false;
            bool connection2Different = false;

            if (connectedWall1 != null)
            {
                Line masterWallLocationLine = GetLocationLineFromWall(masterWall);
                Line wall1LocationLine = GetLocationLineFromWall(connectedWall1);

                XYZ masterWallLocationLineDirection = (masterWallLocationLine.GetEndPoint(1) - masterWallLocationLine.GetEndPoint(0)).Normalize();
                XYZ wall1LocationLineDirection = (wall1LocationLine.GetEndPoint(1) - wall1LocationLine.GetEndPoint(0)).Normalize();

                if (shiftToWallOrientationSide)
                {
                    if (wall1LocationLineDirection.IsAlmostEqualTo(masterWallLocationLineDirection))
                    {

                    }
                    else
                    {
                        connection1Different = true;
                    }
                }
                else
                {
                    if (!wall1LocationLineDirection.IsAlmostEqualTo(masterWallLocationLineDirection))
                    {
                        connection1Different = true;
                    }
                }

            }
            else
            {
                // An end with no joined wall counts as different, so a free-standing wall passes
                // the test.
                connection1Different = true;
            }



            if (connectedWall2 != null)
            {
                Line masterWallLocationLine = GetLocationLineFromWall(masterWall);
                Line wall2LocationLine = GetLocationLineFromWall(connectedWall2);

                XYZ masterWallLocationLineDirection = (masterWallLocationLine.GetEndPoint(1) - masterWallLocationLine.GetEndPoint(0)).Normalize();
                XYZ wall2LocationLineDirection = (wall2LocationLine.GetEndPoint(1) - wall2LocationLine.GetEndPoint(0)).Normalize();

                if (shiftToWallOrientationSide)
                {
                    if (wall2LocationLineDirection.IsAlmostEqualTo(masterWallLocationLineDirection))
                    {

                    }
                    else
                    {
                        connection2Different = true;

                    }
                }
                else
                {
                    if (!wall2LocationLineDirection.IsAlmostEqualTo(masterWallLocationLineDirection))
                    {
                        connection2Different = true;
                    }
                }

            }
            else
            {
                connection2Different = true;
            }

            // Both ends must be different; one matching end is enough to return false.
            if (connection2Different && connection1Different)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Linear scan that returns the first wall joined at the master's end 0, or null when
        /// joinedWalls is empty or nothing matches.
        /// </summary>
        private Wall ConnectingByStartPoint(Wall theOneWall, List<Wall> joinedWalls)
        {
            foreach (var wall in joinedWalls)
            {
                if (IsWallConnectingByEnd0(theOneWall, wall))
                {
                    return wall;
                }
            }

            return null;
        }
        /// <summary>
        /// Same as ConnectingByStartPoint, but it tests the master's end 1 through
        /// IsWallConnectingByEnd1.
        /// </summary>
        private Wall ConnectingByEndPoint(Wall theOneWall, List<Wall> joinedWalls)
        {
            foreach (var wall in joinedWalls)
            {
                if (IsWallConnectingByEnd1(theOneWall, wall))
                {
                    return wall;
                }
            }

            return null;
        }

        /// <summary>
        /// The join must be mutual: otherWall must be listed at the master's end 0, and the master
        /// must be listed at either end of otherWall. Both flags build up across the two passes, so
        /// they may be set in different iterations. A Location that is not a LocationCurve makes
        /// the cast throw InvalidCastException.
        /// </summary>
        private bool IsWallConnectingByEnd0(Wall masterWall, Wall otherWall)
        {
            var masterWallCurve = (LocationCurve)masterWall.Location;
            var otherWallCurve = (LocationCurve)otherWall.Location;

            bool connectionExistsHere = false;
            bool connectionExistsThere = false;

            // Get the element joins of the master wall
            ElementArray elementArray0 = masterWallCurve.get_ElementsAtJoin(0);

            // i walks end 0 and end 1 of the other wall. The master's end-0 list stays fixed
            // across both passes.
            for (int i = 0; i < 2; i++)
            {
                ElementArray otherWallElementArray = otherWallCurve.get_ElementsAtJoin(i);

                foreach (Element otherWallElement in elementArray0)
                {
                    // Entries equal to the master itself are skipped. The reverse check below runs
                    // only while iterating some other entry, so if the master's end-0 list holds
                    // nothing but the master, the result is false.
                    if (otherWallElement.Id == masterWall.Id)
                    {
                        continue;
                    }

                    if (otherWallElement.Id == otherWall.Id)
                    {
                        connectionExistsHere = true;
                    }

                    // Sets connectionExistsThere if the master appears in the other wall's join
                    // list at end i.
                    foreach (Element masterWallElement in otherWallElementArray)
                    {
                        if (masterWallElement.Id == masterWall.Id)
                        {
                            connectionExistsThere = true;

                        }
                    }
                }
            }

            if (connectionExistsHere && connectionExistsThere)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Mirror of IsWallConnectingByEnd0 for the master's end 1. The other wall may still match
        /// at either of its ends.
        /// </summary>
        private bool IsWallConnectingByEnd1(Wall masterWall, Wall otherWall)
        {
            var masterWallCurve = (LocationCurve)masterWall.Location;
            var otherWallCurve = (LocationCurve)otherWall.Location;

            bool connectionExistsHere = false;
            bool connectionExistsThere = false;

            // Get the element joins of the master wall
            ElementArray elementArray1 = masterWallCurve.get_ElementsAtJoin(1);

            for (int i = 0; i < 2; i++)
            {
                ElementArray otherWallElementArray = otherWallCurve.get_ElementsAtJoin(i);

                foreach (Element otherWallElement in elementArray1)
                {
                    if (otherWallElement.Id == masterWall.Id)
                    {
                        continue;
                    }

                    if (otherWallElement.Id == otherWall.Id)
                    {
                        connectionExistsHere = true;
                    }

                    foreach (Element masterWallElement in otherWallElementArray)
                    {
                        if (masterWallElement.Id == masterWall.Id)
                        {
                            connectionExistsThere = true;
                        }
                    }
                }
            }

            if (connectionExistsHere && connectionExistsThere)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// End-agnostic form of the mutual join test: any end of the master against any end of the
        /// other wall, giving four combinations. The flags accumulate across all of them.
        /// </summary>
        private bool IsWallConnectingByEnd(Wall masterWall, Wall otherWall)
        {
            var masterWallCurve = (LocationCurve)masterWall.Location;
            var otherWallCurve = (LocationCurve)otherWall.Location;

            bool connectionExistsHere = false;
            bool connectionExistsThere = false;

            // Get the element joins of the master wall
            for (int i = 0; i < 2; i++)
            {
                ElementArray elementArray = masterWallCurve.get_ElementsAtJoin(i);

                for (int j = 0; j < 2; j++)
                {
                    ElementArray otherWallElementArray = otherWallCurve.get_ElementsAtJoin(j);

                    foreach (Element otherWallElement in elementArray)
                    {
                        if (otherWallElement.Id == masterWall.Id)
                        {
                            continue;
                        }

                        if (otherWallElement.Id == otherWall.Id)
                        {
                            connectionExistsHere = true;
                        }

                        foreach (Element masterWallElement in otherWallElementArray)
                        {
                            if (masterWallElement.Id == masterWall.Id)
                            {
                                connectionExistsThere = true;
                            }
                        }
                    }
                }
            }

            if (connectionExistsHere && connectionExistsThere)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Adds walls that are not already in joinedWalls when IsUpright accepts them, their
        /// location lines intersect the master's, and they fall among the elements whose bounding
        /// box meets the master's bounding box in the active view. A wall that is already listed by
        /// id is skipped, so nothing is added twice.
        /// </summary>
        private void AddIntersectingWalls(Wall masterWall, List<Wall> allWalls, ref List<Wall> joinedWalls)
        {
            Line masterWallLine = GetLocationLineFromWall(masterWall);

            foreach (var wall in allWalls)
            {
                if (joinedWalls.Any(x => x.Id == wall.Id))
                {
                    continue;
                }

                Line wallLine = GetLocationLineFromWall(wall);
                if (IsUpright(masterWallLine, wallLine))
                {
                    if (IsLinesIntersecting(masterWallLine, wallLine))
                    {
                        // The master wall must have a bounding box in the active view, because its
                        // Min and Max are read directly to build the outline.
                        var bbox = masterWall.get_BoundingBox(_uiApp.ActiveUIDocument.Document.ActiveView);
                        Outline outline = new Outline(bbox.Min, bbox.Max);
                        var filter = new BoundingBoxIntersectsFilter(outline);

                        // The collector gathers every element in the document whose bounding box
                        // meets the outline. The loop then looks only for the candidate wall's id
                        // among them.
                        FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
                        ICollection<Element> intersectingElements = collector.WherePasses(filter).ToElements();

                        foreach (var element in intersectingElements)
                        {
                            if (element is Wall)
                            {
                                Wall intersectedWall = element as Wall;
                                if (intersectedWall.Id == wall.Id)
                                {
                                    joinedWalls.Add(wall);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Any Line.Intersect result other than Disjoint counts as intersecting, including Overlap,
        /// Subset, Superset and Equal. The intersection points themselves are not used.
        /// </summary>
        private bool IsLinesIntersecting(Line lcLine, Line wLcLine)
        {
            IntersectionResultArray intersectionResultArray = null;
            SetComparisonResult result = lcLine.Intersect(wLcLine, out intersectionResultArray);

            if (result == SetComparisonResult.Disjoint)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Asks the user to pick a point and returns false if they cancel. The picked point is
        /// stored in pickedDimensionPoint and projected onto lcMasterLine. pickedSideOrientation
        /// becomes the unit vector from the projection to the pick. For example, with a master line
        /// from (0,0,0) to (10,0,0), a pick at (4,3,0) projects to (4,0,0) and gives (0,1,0). The
        /// transaction tr must be started on entry, and it is left started on every path shown.
        /// </summary>
        private bool PickDimensionPoint(Line lcMasterLine, ref XYZ sidePoint, ref XYZ pickedSideOrientation, Transaction tr)
        {
            string messagePickDimensionPoint = Localization.GetString("messagePickDimensionPoint");

            IntersectionResult result;
            XYZ resultP;

            try
            {

                sidePoint =
              _uiApp.ActiveUIDocument.Selection.PickPoint(ObjectSnapTypes.None, messagePickDimensionPoint);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException e)
            {
                // Cancelling the pick returns false and leaves sidePoint and pickedSideOrientation
                // unchanged.
                return false;
            }
            catch (Exception ex)
            {
                // On any other failure, the open transaction is committed,
                // CreateAndAssignNewWorkplane is called, and the pick is asked for once more. The
                // transaction is then started again so the caller still holds a running one. If
                // this retry also fails, the transaction is restarted and false is returned.
                try
                {
                    tr.Commit();

                    CreateAndAssignNewWorkplane();

                    sidePoint =
                  _uiApp.ActiveUIDocument.Selection.PickPoint(ObjectSnapTypes.None, messagePickDimensionPoint);

                    pickedDimensionPoint = sidePoint;
                    tr.Start();
                }
                catch (Exception exc)
                {
                    tr.Start();
                    return false;
                }

            }

            pickedDimensionPoint = sidePoint;

            result = lcMasterLine.Project(sidePoint);
            resultP = null;
            // When the projection gives no result, the method still returns true but leaves
            // pickedSideOrientation as it was.
            if (result != null)
            {
                resultP = result.XYZPoint;
            }

            if (resultP != null)
            {
                pickedSideOrientation = (sidePoint - resultP).Normalize();
            }
            else
            {
            }

            return true;

        }
        /// <summary>
        /// Sets the form's side fields from a selected dimension, when there is one. The midpoint
        /// of the master line is projected onto the dimension's line, and that projected point
        /// becomes pickedDimensionPoint. For example, a master line from (0,0,0) to (10,0,0) has
        /// midpoint (5,0,0). A dimension along y=4 gives (5,4,0), and the orientation becomes
        /// (0,1,0). Without a selected dimension, or if its curve is cyclic, the existing
        /// pickedDimensionPoint is used.
        /// </summary>
        private void SetSideInformationBySelectedDimensionLine(Line lcMasterLine, Wall masterWall)
        {
            if (this.selectedDimension != null)
            {
                if (!this.selectedDimension.Curve.IsCyclic)
                {
                    Line selectedDimensionLine = this.selectedDimension.Curve as Line;

                    XYZ masterLineMiddlePoint = lcMasterLine.GetEndPoint(0);
                    masterLineMiddlePoint = (lcMasterLine.GetEndPoint(0) + lcMasterLine.GetEndPoint(1)) / 2;

                    // If the projection gives nothing, tPoint stays null and pickedDimensionPoint
                    // is overwritten with null.
                    var projectedPoint = selectedDimensionLine.Project(masterLineMiddlePoint);
                    XYZ tPoint = null;
                    if (projectedPoint != null)
                    {
                        tPoint = projectedPoint.XYZPoint;
                    }


                    pickedDimensionPoint = tPoint;
                }
            }

            // Uses the same projection-to-point direction as PickDimensionPoint, but writes to the
            // fields directly. pickedSideOrientation is left unchanged if there is no projection.
            IntersectionResult result = lcMasterLine.Project(pickedDimensionPoint);
            XYZ resultP = null;
            if (result != null)
            {
                resultP = result.XYZPoint;
            }

            if (resultP != null)
            {
                pickedSideOrientation = (pickedDimensionPoint - resultP).Normalize();
            }

            // sidePoint mirrors pickedDimensionPoint, so both fields hold the same point after
            // this call.
            sidePoint = pickedDimensionPoint;
        }
        /// <summary>
        /// Prompts the user to pick an element accepted by DimensionLineSelectionFilter, stores it
        /// as selectedDimension, then updates the side fields. If the user cancels, PickObject
        /// throws, and nothing here catches it. oneOfMultipleWall must already hold a Wall, because
        /// it is cast directly to serve as the reference line.
        /// </summary>
        public void GetSelectedDimensionLine()
        {

            DimensionLineSelectionFilter filter = new DimensionLineSelectionFilter();

            string message = Localization.GetString("PickDimensionLine");

            var reference = _uiApp.ActiveUIDocument.Selection.PickObject(ObjectType.Element, filter, message);

            var dimReference = GetElementFromReference(reference, _uiApp.ActiveUIDocument.Document);
            // If the picked element cannot be cast to Dimension, the exception is swallowed and
            // selectedDimension keeps its previous value.
            try
            {
                this.selectedDimension = (Dimension)dimReference;
            }
            catch (Exception ex)
            {
            }

            Wall refWallMultiLine = (Wall)this.oneOfMultipleWall;

            Line lcDimensionalLine = GetLocationLineFromWall(refWallMultiLine);

            SetSideInformationBySelectedDimensionLine(lcDimensionalLine, refWallMultiLine);
        }
        /// <summary>
        /// Reads the width parameter of the wall's type, not of the wall instance. AsDouble returns
        /// it in Revit internal units.
        /// </summary>
        private double GetWallThickness(Wall wall)
        {
            WallType wallType = wall.WallType;
            var wallTypeParam = wallType.GetParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
            return wallTypeParam.AsDouble();
        }
        /// <summary>
        /// Builds a new list without the master wall, matched by id, and keeps the order of the
        /// others. Through ref, the caller's variable is pointed at the new list; any other
        /// reference to the old list still contains the master.
        /// </summary>
        private void RemoveMasterWallsJoinedWalls(Wall masterWall, ref List<Wall> joinedWalls)
        {
            List<Wall> tempList = new List<Wall>();
            foreach (var wall in joinedWalls)
            {
                if (wall.Id != masterWall.Id)
                {
                    tempList.Add(wall);
                }
            }
            joinedWalls = tempList;
        }
        /// <summary>
        /// Component-wise absolute value, so a vector and its opposite give the same result. For
        /// example, (-0.6, 0.8, 0) becomes (0.6, 0.8, 0).
        /// </summary>
        private XYZ XyzAbs(XYZ masterOrientation)
        {
            double x = masterOrientation.X;
            double y = masterOrientation.Y;
            double z = masterOrientation.Z;

            XYZ result = new XYZ(Math.Abs(x), Math.Abs(y), Math.Abs(z));

            return result;
        }
        /// <summary>
        /// Appends every element joined at either end of the master, except the master itself.
        /// Entries already in joinedWalls are skipped by id, and existing entries keep their order.
        /// Each element is cast to Wall, so a non-wall element at a join makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void AddMasterWallsJoinedWalls(Wall masterWall, ref List<Wall> joinedWalls)
        {
            var masterWallCurve = (LocationCurve)masterWall.Location;

            for (int i = 0; i < 2; i++)
            {
                var elementArray = masterWallCurve.get_ElementsAtJoin(i);

                foreach (Element element in elementArray)
                {
                    if (element.Id != masterWall.Id)
                    {
                        if (!joinedWalls.Any(x => x.Id == ((Wall)element).Id))
                        {
                            joinedWalls.Add((Wall)element);
                        }
                    }
                }
            }
        }
    }
}
