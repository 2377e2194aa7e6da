using System.Drawing;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;
using Clipboard = System.Windows.Forms.Clipboard;
using DataFormats = System.Windows.Forms.DataFormats;
using Point = Autodesk.Revit.DB.Point;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.SmartDimensions.Properties;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : Form
    {
        /// <summary>
        /// Builds one reference array from the elements in the order given. A reference is skipped
        /// when an already recorded element holds a reference at the same station along the wall's
        /// location line (see CheckDuplicates). The direction comes from the location line of
        /// lastMasterWall, so that field must be set before this is called.
        /// </summary>
        ReferenceArray RemoveCenterLineReferencesDuplicatesORGINALAS(List<DimensionedElement> sortedOneList)
        {
            var referenceArray = new ReferenceArray();


            var lineOrigin = GetLocationLineFromWall(lastMasterWall);
            var orgBase = CurveUtils.GetEndPoint(lineOrigin, 0);
            var orgTip = CurveUtils.GetEndPoint(lineOrigin, 1);

            var dirVec = (orgTip - orgBase).Normalize();

            var dirVecNegate = dirVec.Negate();

            var itemAdd = true;

            List<DimensionedElement> addedElements = new List<DimensionedElement>();


            foreach (var elem in sortedOneList)
            {
                // itemAdd ends up reflecting only the element's last reference. An element is
                // recorded for later comparisons only when that last reference was kept, even if
                // earlier references of the same element were appended.
                itemAdd = true;
                foreach (var pr in elem.PointAndReference)
                {
                    if (addedElements.Any(x =>
                            x.PointAndReference.Any(y => CheckDuplicates(y, pr, dirVec))))
                    {
                        itemAdd = false;
                        continue;
                    }
                    else
                    {
                        itemAdd = true;


                        // References are appended one by one, so an element whose references are
                        // only partly duplicated still contributes its unique ones.
                        referenceArray.Append(pr.ReferenceAPI);
                    }
                }

                if (itemAdd)
                {
                    addedElements.Add(elem);
                }
            }

            return referenceArray;
        }


        /// <summary>
        /// Treats two references as duplicates when the offset between them is perpendicular to the
        /// dimension direction, i.e. they sit at the same station along the string. For example,
        /// points (0,0,0) and (0,2,0) with direction (1,0,0) give an offset of (0,-1,0) and a dot
        /// product of 0, so they count as duplicates.
        /// </summary>
        private bool CheckDuplicates(PointAndReference y, PointAndReference pr, XYZ dirVecDim)
        {
            var prPoint = (y.Point - pr.Point).Normalize();


            double dotProduct1 = prPoint.DotProduct(dirVecDim);
            double dotProduct2 = prPoint.DotProduct(dirVecDim.Negate());


            // The 0.0001 limit applies to the cosine between the unit offset and the direction, so
            // only offsets within a tiny angle of perpendicular match. The second test is the
            // first one with its sign flipped, so it gives the same result.
            if (Math.Abs(dotProduct1) < 0.0001 || Math.Abs(dotProduct2) < 0.0001)
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Trims the current string where it runs past the end of the previous string. Both lists
        /// need more than one element, because the first and last points define each string's line.
        /// The current list is replaced in place through the ref argument.
        /// </summary>
        void RemoveReferencesWhitchSubsetOther(List<DimensionedElement> previousSortedDimensionElem,
            ref List<DimensionedElement> sortedDimensionElements)
        {
            if (previousSortedDimensionElem.Count > 1 && sortedDimensionElements.Count > 1)
            {
                var prevPCptFirst = previousSortedDimensionElem.First().PointAndReference.First().Point;
                var prevPCptLast = previousSortedDimensionElem.Last().PointAndReference.Last().Point;
                var prevCurrentDirVec = (prevPCptLast - prevPCptFirst).Normalize();

                var curPCptFirst = sortedDimensionElements.First().PointAndReference.First().Point;
                var curPCptLast = sortedDimensionElements.Last().PointAndReference.Last().Point;
                var curCurrentDirVec = (curPCptLast - curPCptFirst).Normalize();

                var prevLine = LineUtils.NewLineBound(prevPCptFirst, prevPCptLast);
                var curLine = LineUtils.NewLineBound(curPCptFirst, curPCptLast);


                // The previous string's last point is projected onto the current bounded line.
                // Elements of the current string on the far side of that point, against the
                // current direction, are then dropped.
                var intersectResult = curLine.Project(prevPCptLast);
                XYZ intersectPoint = null;
                if (intersectResult != null)
                    intersectPoint = intersectResult.XYZPoint;
                if (intersectPoint != null)
                {
                    RemoveReferencesFromPointByDirection(ref sortedDimensionElements, intersectPoint, curCurrentDirVec);
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Trims the previous string, through ref, where the current string overlaps it, and
        /// returns the current-string element at the end that reaches into the previous one. It
        /// returns null when there is no overlap or when a line cannot be built. The rule
        /// throughout is that projecting onto a bounded line clamps to the nearest point of the
        /// segment. A projection that lands on an endpoint therefore means the point lies outside
        /// the segment, or exactly at its end, and any other projection means it lies inside.
        /// </summary>
        DimensionedElement RemoveReferencesWhitchSubsetOtherModified(ref List<DimensionedElement> previousSortedDimensionElem,
            List<DimensionedElement> sortedDimensionElements)
        {
            DimensionedElement removedRef = null;
            if (previousSortedDimensionElem.Count > 1 && sortedDimensionElements.Count > 1)
            {
                //SortedDimensionElems have two References: the base and the tip of the line
                //Changed the name to point first and point Last

                //This is previous reference Points First and Last

                var prevReferencePointFirst = previousSortedDimensionElem.First().PointAndReference.First().Point;
                var prevReferencePointLast = previousSortedDimensionElem.Last().PointAndReference.Last().Point;

                var prevDirVec = (prevReferencePointLast - prevReferencePointFirst).Normalize();

                var curReferencePointFirst = sortedDimensionElements.First().PointAndReference.First().Point;
                var curReferencePointLast = sortedDimensionElements.Last().PointAndReference.Last().Point;

                var curDirVec = (curReferencePointLast - curReferencePointFirst).Normalize();

                Line prevLine = null;
                Line curLine = null;

                // Building a line from the end points can throw, for example when the first and
                // last points coincide. Giving up with null leaves both lists untouched.
                try
                {
                    prevLine = LineUtils.NewLineBound(prevReferencePointFirst, prevReferencePointLast);
                    curLine = LineUtils.NewLineBound(curReferencePointFirst, curReferencePointLast);
                }
                catch (Exception e)
                {
                    return null;
                }


                //projects the fist point of the current line to the previos droupped reference elements 
                var projectedCurFirstOnPrevLine = prevLine.Project(curReferencePointFirst);
                XYZ curPointClamp = null;
                XYZ prevPointClamp = null;

                //Project returns the intersection point and the distance from it
                if (projectedCurFirstOnPrevLine != null)
                {
                    // If the current string's first point falls outside the previous string, its
                    // last point is tested instead. If both fall outside, the current string does
                    // not reach into the previous one from that side.
                    if (projectedCurFirstOnPrevLine.XYZPoint.IsAlmostEqualTo(prevReferencePointFirst) ||
                        projectedCurFirstOnPrevLine.XYZPoint.IsAlmostEqualTo(prevReferencePointLast))
                    {
                        var projectCurLastOnPrevLine = prevLine.Project(curReferencePointLast);
                        if (projectCurLastOnPrevLine != null)
                        {
                            if (projectCurLastOnPrevLine.XYZPoint.IsAlmostEqualTo(prevReferencePointFirst) ||
                                projectCurLastOnPrevLine.XYZPoint.IsAlmostEqualTo(prevReferencePointLast))
                            {
                                //if the first point is inside the previous droupped refelements line, 
                                //then there is no subset at all, so skip this computation
                                //and program will continue as usual;
                            }
                            else
                            {
                                curPointClamp = projectCurLastOnPrevLine.XYZPoint;

                                //after the curPointClamp and prevPointClamp are found
                                //the references between that two points are going to be removed
                                //from prevIntersectingElements so there are no duplicate references
                                //in last dimension
                                removedRef = sortedDimensionElements.Last();
                            }
                        }
                    }
                    else
                    {
                        // The current string's first point lies within the previous string, so
                        // trimming starts from its projection.
                        curPointClamp = projectedCurFirstOnPrevLine.XYZPoint;
                        removedRef = sortedDimensionElements.First();
                    }
                }

                //if the first point is inside the Current line
                var projectedPrevFirst = curLine.Project(prevReferencePointFirst);
                // The mirrored test finds which end of the previous string lies within the current
                // string. That end supplies the direction toward which previous references are
                // removed.
                if (projectedPrevFirst != null)
                {
                    if (projectedPrevFirst.XYZPoint.IsAlmostEqualTo(curReferencePointFirst) ||
                        projectedPrevFirst.XYZPoint.IsAlmostEqualTo(curReferencePointLast))
                    {
                        var projectedPrevLast = curLine.Project(prevReferencePointLast);
                        if (projectedPrevLast != null)
                        {
                            if (projectedPrevLast.XYZPoint.IsAlmostEqualTo(curReferencePointFirst) ||
                                projectedPrevLast.XYZPoint.IsAlmostEqualTo(curReferencePointLast))
                            {
                                //if the first point is inside the previous droupped refelements line, 
                                //then there is no subset at all, so skip this computation
                                //and program will continue as usual;


                            }
                            else
                            {
                                prevPointClamp = prevReferencePointLast;
                            }
                        }
                    }
                    else
                    {
                        prevPointClamp = prevReferencePointFirst;
                    }
                }


                // Trimming needs both clamps. The direction runs from the current string's clamp
                // toward the overlapping end of the previous string, so only the overlapping
                // stretch is removed.
                if (prevPointClamp != null && curPointClamp != null)
                {
                    var correctionClampVector = (prevPointClamp - curPointClamp).Normalize();


                    RemoveReferencesFromPointByDirectionModified(ref previousSortedDimensionElem, curPointClamp,
                        correctionClampVector);
                }
            }
            else if (previousSortedDimensionElem.Count == 1 && sortedDimensionElements.Count > 1)
            {
                try
                {
                    var curReferencePointFirst = sortedDimensionElements.First().PointAndReference.First().Point;
                    var curReferencePointLast = sortedDimensionElements.Last().PointAndReference.Last().Point;

                    var curDirVec = (curReferencePointLast - curReferencePointFirst).Normalize();
                    Line prevLine = null;
                    
                    try
                    {
                        prevLine = LineUtils.NewLineBound(curReferencePointFirst, curReferencePointLast);
                    }
                    catch (Exception e)
                    {
                        return null;
                    }


                    XYZ prevPair = previousSortedDimensionElem.Last().PointAndReference.Last().Point;
                    var intersectionOutput = prevLine.Project(prevPair);

                    if (intersectionOutput != null)
                    {
                        if (intersectionOutput.XYZPoint.IsAlmostEqualTo(curReferencePointFirst) ||
                            intersectionOutput.XYZPoint.IsAlmostEqualTo(curReferencePointLast))
                        {
                            //skip the changing if the line is inside the start and end point of the curve
                        }
                        else
                        {
                            //remove the first reference from the previous measurement
                            previousSortedDimensionElem.RemoveAt(0);
                        }
                    }

                }
                catch
                {
                }
            }
            else if (previousSortedDimensionElem.Count > 1 && sortedDimensionElements.Count == 1)
            {
                try
                {
                    var prevReferencePointFirst = previousSortedDimensionElem.First().PointAndReference.First().Point;
                    var prevReferencePointLast = previousSortedDimensionElem.Last().PointAndReference.Last().Point;

                    var prevDirVec = (prevReferencePointLast - prevReferencePointFirst).Normalize();
                    Line prevLine = null;

                    try
                    {
                        prevLine = LineUtils.NewLineBound(prevReferencePointFirst, prevReferencePointLast);
                    }
                    catch (Exception e)
                    {
                        return null;
                    }


                    XYZ curPair = sortedDimensionElements.Last().PointAndReference.Last().Point;
                    var intersectionOutput = prevLine.Project(curPair);

                    if (intersectionOutput != null)
                    {
                        if (intersectionOutput.XYZPoint.IsAlmostEqualTo(prevReferencePointFirst) ||
                            intersectionOutput.XYZPoint.IsAlmostEqualTo(prevReferencePointLast))
                        {
                            //skip the changing if the line is inside the start and end point of the curve
                        }
                        else
                        {
                            //remove the first reference from the new measurement
                            sortedDimensionElements.RemoveAt(0);
                        }
                    }


                }
                catch
                {
                }
            }

            return removedRef;
        }

        /// <summary>
        /// Chooses which of the two overlapping strings to trim. A line through
        /// pickedDimensionPoint, perpendicular to the previous wall, is measured against the start
        /// points of both walls' location lines. If the previous wall is at least as far away, the
        /// previous string is trimmed (the single-direction method is used). Otherwise the current
        /// string is trimmed by the mirrored logic below. Strings that do not overlap return null
        /// without changes.
        /// </summary>
        DimensionedElement RemoveReferencesWhitchSubsetOtherModifiedTWOWAYS(
            ref List<DimensionedElement> previousSortedDimensionElem,
            ref List<DimensionedElement> sortedDimensionElements, Wall previousWall, Wall currentWall)
        {
            if (IsOverlapping(previousSortedDimensionElem, sortedDimensionElements))
            {

            
                var referencePerdPrev = GetLinePerpedicularToWallCenterLineUnbound(pickedDimensionPoint, previousWall);
                var lastOrg = GetLocationLineFromWall(previousWall);
                var newOrg = GetLocationLineFromWall(currentWall);


                var prevOut = referencePerdPrev.Project(CurveUtils.GetEndPoint(lastOrg, 0));
                var currOut = referencePerdPrev.Project(CurveUtils.GetEndPoint(newOrg, 0));


                // Ties go to trimming the previous string.
                if (prevOut.Distance >= currOut.Distance)
                {
                    return RemoveReferencesWhitchSubsetOtherModified(ref previousSortedDimensionElem,
                        sortedDimensionElements);
                }
                else
                {
                    //else we are computing the current onfulence;

                    DimensionedElement removedRef = null;
                    if (previousSortedDimensionElem.Count > 1 && sortedDimensionElements.Count > 1)
                    {
                        //SortedDimensionElems have two References: the base and the tip of the line
                        //Changed the name to point first and point Last

                        //This is previous reference Points First and Last
                        var prevReferencePointFirst = previousSortedDimensionElem.First().PointAndReference.First().Point;
                        var prevReferencePointLast = previousSortedDimensionElem.Last().PointAndReference.Last().Point;


                        var curReferencePointFirst = sortedDimensionElements.First().PointAndReference.First().Point;
                        var curReferencePointLast = sortedDimensionElements.Last().PointAndReference.Last().Point;

                        Line prevLine = null;
                        Line curLine = null;

                        try
                        {
                            prevLine = LineUtils.NewLineBound(prevReferencePointFirst, prevReferencePointLast);
                            curLine = LineUtils.NewLineBound(curReferencePointFirst, curReferencePointLast);
                        }
                        catch (Exception e)
                        {
                            return null;
                        }


                        //projects the first point of the previous line to the current reference elements
                        var projectedPrevFirstOnCurLine = curLine.Project(prevReferencePointFirst);
                        XYZ curPointClamp = null;
                        XYZ prevPointClamp = null;

                        //Project returns the intersection point and the distance from it
                        if (projectedPrevFirstOnCurLine != null)
                        {
                            if (projectedPrevFirstOnCurLine.XYZPoint.IsAlmostEqualTo(curReferencePointFirst) ||
                                projectedPrevFirstOnCurLine.XYZPoint.IsAlmostEqualTo(curReferencePointLast))
                            {
                                var projectPrevLastOnCurLine = curLine.Project(prevReferencePointLast);
                                if (projectPrevLastOnCurLine != null)
                                {
                                    if (projectPrevLastOnCurLine.XYZPoint.IsAlmostEqualTo(curReferencePointFirst) ||
                                        projectPrevLastOnCurLine.XYZPoint.IsAlmostEqualTo(curReferencePointLast))
                                    {
                                        //if the first point is inside the previous droupped refelements line, 
                                        //then there is no subset at all, so skip this computation
                                        //and program will continue as usual;
                                    }
                                    else
                                    {
                                        prevPointClamp = projectPrevLastOnCurLine.XYZPoint;

                                        //after the curPointClamp and prevPointClamp are found
                                        //the references between that two points are going to be removed
                                        //from prevIntersectingElements so there are no duplicate references
                                        //in last dimension
                                        removedRef = previousSortedDimensionElem.Last();
                                    }
                                }
                            }
                            else
                            {
                                prevPointClamp = projectedPrevFirstOnCurLine.XYZPoint;
                                removedRef = previousSortedDimensionElem.First();
                            }
                        }

                        //if the first point is inside the Current line
                        var projectedCurFirst = prevLine.Project(curReferencePointFirst);
                        if (projectedCurFirst != null)
                        {
                            if (projectedCurFirst.XYZPoint.IsAlmostEqualTo(prevReferencePointFirst) ||
                                projectedCurFirst.XYZPoint.IsAlmostEqualTo(prevReferencePointLast))
                            {
                                var projectedCurLast = prevLine.Project(curReferencePointLast);
                                if (projectedCurLast != null)
                                {
                                    if (projectedCurLast.XYZPoint.IsAlmostEqualTo(prevReferencePointFirst) ||
                                        projectedCurLast.XYZPoint.IsAlmostEqualTo(prevReferencePointLast))
                                    {
                                        //if the first last is inside the previous droupped refelements line, 
                                        //then there is no subset at all, so skip this computation
                                        //and program will continue as usual;
                                    }
                                    else
                                    {
                                        curPointClamp = curReferencePointLast;
                                    }
                                }
                            }
                            else
                            {
                                //otherwise the clamp point is the fist point;
                                curPointClamp = curReferencePointFirst;
                            }
                        }

                        //Move the references btw curPointClamp prevPointClamp
                        //On the new onfulenced walls
                        if (prevPointClamp != null && curPointClamp != null)
                        {
                            // The direction runs from the previous string's clamp on the current
                            // line toward the current string's overlapping end, so only the shared
                            // stretch of the current string is removed.
                            var correctionClampVector = (curPointClamp - prevPointClamp).Normalize();


                            RemoveReferencesFromPointByDirectionModified(ref sortedDimensionElements, prevPointClamp,
                                correctionClampVector);
                        }
                    }
                    else if (previousSortedDimensionElem.Count == 1 && sortedDimensionElements.Count > 1)
                    {
                        try
                        {
                            //computations that make the reference to remain inside the new line fence
                            //it removes the last reference of the previous overlapping line if the point is outside the new line
                            //using the directions of the two lines, this computation is repeated continiously until
                            //the last reference is insode the new line

                            var curFirst = sortedDimensionElements.First().PointAndReference.First().Point;
                            var curLast = sortedDimensionElements.Last().PointAndReference.Last().Point;

                            Line prevLine = null;

                            try
                            {
                                prevLine =  LineUtils.NewLineBound(curFirst, curLast);
                            }
                            catch (Exception e)
                            {
                                return null;
                            }


                            XYZ previLast = previousSortedDimensionElem.Last().PointAndReference.Last().Point;
                            var intersectionOutput = prevLine.Project(previLast);

                            if (intersectionOutput != null)
                            {
                                if (intersectionOutput.XYZPoint.IsAlmostEqualTo(curFirst) ||
                                    intersectionOutput.XYZPoint.IsAlmostEqualTo(curLast))
                                {
                                    //skip the changing if the line is inside the start and end point of the curve
                                }
                                else
                                {
                                    // The direction points from the projected point away from the
                                    // current string's first point. The current string's
                                    // references are then trimmed starting from the projection in
                                    // that direction.
                                    var dirVecLater = intersectionOutput.XYZPoint.Subtract(curFirst).Normalize().Negate();

                                    RemoveReferencesFromPointByDirectionModified(ref sortedDimensionElements, intersectionOutput.XYZPoint,
                                        dirVecLater);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (previousSortedDimensionElem.Count > 1 && sortedDimensionElements.Count == 1)
                    {
                        try
                        {
                            //computations that make the reference to remain inside the new line fence
                            //it removes the last reference of the previous overlapping line if the point is outside the new line
                            //using the directions of the two lines, this computation is repeated continiously until
                            //the last reference is insode the new line
                            var prevReferencePointFirst = previousSortedDimensionElem.First().PointAndReference.First()
                                .Point;
                            var prevReferencePointLast = previousSortedDimensionElem.Last().PointAndReference.Last().Point;

                            var prevDirVec = (prevReferencePointLast - prevReferencePointFirst).Normalize();
                            Line prevLine = null;

                            try
                            {
                                prevLine = LineUtils.NewLineBound(prevReferencePointFirst, prevReferencePointLast);
                            }
                            catch (Exception e)
                            {
                                return null;
                            }


                            XYZ curPair = sortedDimensionElements.Last().PointAndReference.Last().Point;
                            var intersectionOutput = prevLine.Project(curPair);

                            if (intersectionOutput != null)
                            {
                                if (intersectionOutput.XYZPoint.IsAlmostEqualTo(prevReferencePointFirst) ||
                                    intersectionOutput.XYZPoint.IsAlmostEqualTo(prevReferencePointLast))
                                {
                                    //skip the changing if the line is inside the start and end point of the curve
                                }
                                else
                                {
                                    //remove the first reference from the new measurement
                                    sortedDimensionElements.RemoveAt(0);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Only the branch where both strings have several elements can set removedRef.
                    // The single-element branches return null even when they change a list.
                    return removedRef;
                }
            }

            return null;
        }


        /// <summary>
        /// This returns true, treating the strings as overlapping, whenever either list has one
        /// element or fewer, or whenever a line cannot be built. In those cases the callers still
        /// attempt trimming instead of skipping it.
        /// </summary>
        private bool IsOverlapping(List<DimensionedElement> previousSortedDimensionElem,
            List<DimensionedElement> sortedDimensionElements)
        {
            try
            {
                if (previousSortedDimensionElem.Count > 1 && sortedDimensionElements.Count > 1)
                {
                    //SortedDimensionElems have two References: the base and the tip of the line
                    //Changed the name to point first and point Last

                    //This is previous reference Points First and Last
                    var prevReferencePointFirst = previousSortedDimensionElem.First().PointAndReference.First().Point;
                    var prevReferencePointLast = previousSortedDimensionElem.Last().PointAndReference.Last().Point;


                    var curReferencePointFirst = sortedDimensionElements.First().PointAndReference.First().Point;
                    var curReferencePointLast = sortedDimensionElements.Last().PointAndReference.Last().Point;

                    Line prevLine = null;
                    Line curLine = null;

                    try
                    {
                        prevLine =  LineUtils.NewLineBound(prevReferencePointFirst, prevReferencePointLast);
                        curLine = LineUtils.NewLineBound(curReferencePointFirst, curReferencePointLast);

                        // Only when both strings form valid lines does the virtual-overlap test
                        // decide the result.
                        return LineUtils.IsLinesOverlappingVirtually(prevLine, curLine);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            // Falling through here covers the degenerate cases described above, and the result is
            // still "overlapping".
            return true;
        }

        /// <summary>
        /// Keeps only the elements that have no reference lying exactly behind intersectPoint,
        /// meaning in the direction opposite to currentDirVec. Because unit vectors are compared
        /// with IsAlmostEqualTo, only references on the line through the point are affected.
        /// References ahead of the point, or off that line, leave the element in place. The
        /// caller's list is replaced by a new list, so the original list object is not modified.
        /// </summary>
        void RemoveReferencesFromPointByDirection(ref List<DimensionedElement> previousSortedDimensionElem, XYZ intersectPoint,
            XYZ currentDirVec)
        {
            List<DimensionedElement> referenceArrayWithoutDuplicates = new List<DimensionedElement>();

            var itemAdd = true;


            var tmpDir = currentDirVec;
            currentDirVec = currentDirVec.Negate();

            foreach (var elem in previousSortedDimensionElem)
            {
                itemAdd = true;

                foreach (var pr in elem.PointAndReference)
                {
                    // The offset is normalised so that only its direction counts, not its distance
                    // from the point.
                    var prPoint = (pr.Point - intersectPoint).Normalize();
                    if (prPoint.IsAlmostEqualTo(currentDirVec))
                    {
                        itemAdd = false;
                        break;
                    }
                    else if (prPoint.IsAlmostEqualTo(tmpDir))
                    {
                    }
                    else
                    {
                    }
                }

                if (itemAdd)
                {
                    referenceArrayWithoutDuplicates.Add(elem);
                }
            }

            previousSortedDimensionElem = referenceArrayWithoutDuplicates;
        }

    }
}
