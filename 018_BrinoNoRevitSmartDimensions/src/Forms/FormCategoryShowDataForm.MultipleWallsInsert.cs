/*
 * Builds Revit dimension references for a run of several walls, either joined into one dimension
 * line or dimensioned wall by wall. In the joined path, each wall's DimensionedElement list is
 * compared with the next to resolve shared joint points. The lists are then merged and kept sorted
 * along the run, wall-end points are filtered, and duplicate or zero-length references are
 * stripped before one insert call places the dimension. In the per-wall path, each list is
 * dimensioned inside its own transaction. The methods rely on form state: multipleWallList must
 * line up index by index with the list argument, and sortByX, wallCenterLines, _startPoint and
 * _endPoint steer sorting and filtering.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoNo.Geometry.DataClasses;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        internal void InsertDimensionsForMultipleWallsFromXML(List<List<DimensionedElement>> list, bool joinDimLines, bool separateDimensionLines, bool removeGridDuplicates, List<List<DimensionedElement>> wallEndsListAll, int mode, int dimLineNr, bool getFirstLastWallEnd)
        {
            // Stored on the form so helper methods that read removeGridDuplicatesWithWall see this
            // call's choice.
            removeGridDuplicatesWithWall = removeGridDuplicates;
            if (joinDimLines)
            {
                // First() throws when multipleWallList is empty, so the joined path needs at least
                // one wall; lastWall stays null for a single wall, which later skips
                // GetFirstAndLastWallEnds.
                var firstWall = multipleWallList.First();
                Wall lastWall = null;
                if (multipleWallList.Count > 1)
                {
                    lastWall = multipleWallList.Last();
                }

                List<DimensionedElement> modifiedNodeList = null;
                List<DimensionedElement> sortedSingleList = new List<DimensionedElement>();

                ReferenceArray referenceArray = new ReferenceArray();

                List<List<DimensionedElement>> multipleListModified = new List<List<DimensionedElement>>();
                List<DimensionedElement> corners = new List<DimensionedElement>();
                //Removeing Duplicates on end wall Joints
                for (int i = 0; i < list.Count; i++)
                {
                    // Each list is held back for one step so it can be compared with its
                    // successor: lists i-1 and i are both passed by ref with walls i-1 and i, and
                    // the previous list is stored only after that comparison has trimmed it. For
                    // three walls, the pairs (0,1) and (1,2) are processed and lists 0 and 1 are
                    // stored inside the loop.
                    List<DimensionedElement> nextNode = list[i];
                    if (modifiedNodeList != null)
                    {
                        DimensionedElement corner = RemoveReferencesWhitchSubsetOtherModifiedTWOWAYS(ref modifiedNodeList, ref nextNode, multipleWallList[i - 1], multipleWallList[i]);
                        if (corner != null)
                        {
                            corners.Add(corner);
                        }

                        multipleListModified.Add(modifiedNodeList);
                    }
                    modifiedNodeList = nextNode;

                }

                // The last list has no successor, so it is stored after the loop; the null check
                // covers an empty list argument, where the loop never assigns modifiedNodeList.
                if (modifiedNodeList != null)
                {
                    multipleListModified.Add(modifiedNodeList);
                }


                foreach (List<DimensionedElement> nodeListModified in multipleListModified)
                {
                    // Sorting after every AddRange keeps sortedSingleList ordered along the run by
                    // each element's first point.
                    sortedSingleList.AddRange(nodeListModified);
                    SortdimensionedElementList(ref sortedSingleList);
                    AppendReferences(ref referenceArray, RemoveWallNotCenterLinesOutsideReferenceDuplicates(nodeListModified));
                }


                var wallEndListAll = new List<List<DimensionedElement>>();
                // wallCenterLines is form state; when it is false, no wall-end filtering happens
                // and all wall points stay in the merged list.
                if (wallCenterLines)
                {

                    if (lastWall != null)
                    {
                        // GetFirstAndLastWallEnds receives the merged list by ref and returns the
                        // end points of the outer walls, which RemoveReferencesFromList then uses
                        // to keep those ends while dropping ends found only at inner joints.
                        wallEndListAll = GetFirstAndLastWallEnds(firstWall, lastWall, ref sortedSingleList);
                    }
                    RemoveReferencesFromList(ref sortedSingleList, wallEndsListAll, wallEndListAll);
                }

                if (getFirstLastWallEnd)
                {
                    // Gathers the wall-end points of all walls and sorts them, so the first and
                    // last entries are the two extremes along the run; with fewer than two entries
                    // no corner elements are added.
                    var empty = new List<DimensionedElement>();
                    foreach (var wallEndListx in wallEndsListAll)
                    {
                        empty.AddRange(wallEndListx);
                    }
                    SortdimensionedElementList(ref empty);

                    if (empty.Count > 1)
                    {
                        // The two new elements carry only the first point of the lowest end and
                        // the last point of the highest end; they are added after the merged list
                        // was sorted, so they sit at its end.
                        var corner1 = new DimensionedElement(empty.First().ElementId, empty.First().CategoryId);
                        var corner2 = new DimensionedElement(empty.Last().ElementId, empty.Last().CategoryId);
                        corner1.AddPointAndReference(empty.First().PointAndReference.First().Point, empty.First().PointAndReference.First().ReferenceAPI);
                        corner2.AddPointAndReference(empty.Last().PointAndReference.Last().Point, empty.Last().PointAndReference.Last().ReferenceAPI);

                        sortedSingleList.Add(corner1);
                        sortedSingleList.Add(corner2);
                    }
                }


                referenceArray.Clear();
                // From here on, the references come from the merged and filtered element list
                // rather than from the array built in the loop above.
                referenceArray = RemoveCenterLineReferencesDuplicates(sortedSingleList);

                if (separateDimensionLines)
                {

                    // Grid duplicates are removed from the element list itself before the
                    // references for the pushed line are built.
                    sortedSingleList = RemoveGridDuplicatesLeaveOther(sortedSingleList);

                    referenceArray = RemoveCenterLineReferencesDuplicatesWallDiemnsioning(sortedSingleList);
                    referenceArray = RemoveAllElementsWithWouldProduceZeroInDimensionWallAndGrid(sortedSingleList, true);

                    // At this point modifiedNodeList holds the last wall's list, which is what the
                    // insert call receives.
                    InsertDimenisonForMultipleWallsOneLinePushed(referenceArray, modifiedNodeList, dimLineNr);
                }
                else
                {

                    referenceArray = RemoveAllElementsWithWouldProduceZeroInDimensionWallAndGrid(sortedSingleList, true);
                    InsertDimenisonForMultipleWallsOneLine(referenceArray, modifiedNodeList);
                }
            }
            else

            if (separateDimensionLines)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Each wall gets its own transaction named "dim", so each wall's dimension is
                    // committed on its own.
                    Transaction tr = new Transaction(_uiApp.ActiveUIDocument.Document, "dim");
                    tr.Start();
                    InsertDimensionAsOneLineForWallElementsSeparated(list[i], new XYZ(), multipleWallList[i].Orientation, multipleWallList[i], null, null, false);
                    tr.Commit();
                }
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    Transaction tr = new Transaction(_uiApp.ActiveUIDocument.Document, "dim");
                    tr.Start();
                    // Uses the side picked by pickedSideOrientation and the requested dimLineNr
                    // for every wall.
                    InsertDimensionAsOneLineForWallElementsXML(list[i], pickedSideOrientation, new XYZ(), multipleWallList[i], joinGridDimensions, false, dimLineNr);
                    tr.Commit();
                }
            }

        }

        /// <summary>
        /// Builds the reference array for one dimension line while skipping references that would
        /// give a zero-length segment. Elements are visited in the given order. A wall point is
        /// dropped when an already accepted wall element has a point at the same position, giving a
        /// zero vector, or one whose offset vector passes IsUprightWalls against the placement line
        /// direction. Example: two wall faces at the same point; the first is appended and the
        /// second gives a zero vector and is skipped. Grid points go through
        /// IsGridIntersectionPointDuplicatingWithOtherElementPoint, and points of other categories
        /// are always appended.
        /// </summary>
        private ReferenceArray RemoveAllElementsWithWouldProduceZeroInDimensionWallAndGrid(List<DimensionedElement> sortedOneList, bool removeGridDuplicationWithWall = true)
        {
            ReferenceArray referenceArray = new ReferenceArray();

            GetDimensionPlacemenetLine(out XYZ dimstart, out XYZ dimend);
            // dimVec is the unit direction of the placement line returned by
            // GetDimensionPlacemenetLine.
            XYZ dimVec = dimend.Subtract(dimstart).Normalize();

            bool doAppend = true;
            List<DimensionedElement> filteredDimensionElements = new List<DimensionedElement>();

            foreach (DimensionedElement el in sortedOneList)
            {
                // doAppend ends up reflecting only the element's last point; an element with no
                // points stays accepted.
                doAppend = true;
                foreach (PointAndReference pr in el.PointAndReference)
                {
                    if (el.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Walls)
                    {
                        // Only wall elements already in filteredDimensionElements take part in
                        // this check, so grid or other points never suppress a wall point.
                        if (filteredDimensionElements.Any(x => x.PointAndReference.Any(y => (IsUprightWalls(y.Point.Subtract(pr.Point).Normalize(), dimVec) || y.Point.Subtract(pr.Point).Normalize().IsZeroLength()) && x.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Walls)))
                        {
                            doAppend = false;
                        }
                        else
                        {
                            doAppend = true;
                            referenceArray.Append(pr.ReferenceAPI);
                        }
                    }
                    else if (el.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Grids)
                    {
                        if (IsGridIntersectionPointDuplicatingWithOtherElementPoint(pr.Point, sortedOneList, dimVec))
                        {
                            // When removeGridDuplicationWithWall is false, a grid reference that
                            // duplicates another point is still kept.
                            if (removeGridDuplicationWithWall)
                            {
                                doAppend = false;
                            }
                            else
                            {
                                doAppend = true;
                                referenceArray.Append(pr.ReferenceAPI);
                            }
                        }
                        else
                        {
                            doAppend = true;
                            referenceArray.Append(pr.ReferenceAPI);

                        }
                    }
                    else
                    {
                        referenceArray.Append(pr.ReferenceAPI);
                    }

                }
                if (doAppend)
                {
                    filteredDimensionElements.Add(el);
                }


            }

            return referenceArray;
        }

        /// <summary>
        /// Follows the same joined or per-wall flow as InsertDimensionsForMultipleWallsFromXML, but
        /// it adds no outer wall-end corners and applies no zero-length filter. With separate
        /// lines, it places multi-line dimensions from the element list and the collected joint
        /// corners instead of a reference array.
        /// </summary>
        internal void InsertDimensionsForMultipleWalls(List<List<DimensionedElement>> list, bool joinDimLines, bool separateDimensionLines, bool removeGridDuplicates, List<List<DimensionedElement>> wallEndsListAll)
        {
            removeGridDuplicatesWithWall = removeGridDuplicates;
            if (joinDimLines)
            {
                var firstWall = multipleWallList.First();
                Wall lastWall = null;
                if (multipleWallList.Count > 1)
                {
                    lastWall = multipleWallList.Last();
                }

                List<DimensionedElement> modifiedNodeList = null;
                List<DimensionedElement> sortedSingleList = new List<DimensionedElement>();

                ReferenceArray referenceArray = new ReferenceArray();

                List<List<DimensionedElement>> multipleListModified = new List<List<DimensionedElement>>();
                List<DimensionedElement> corners = new List<DimensionedElement>();
                //Removeing Duplicates on end wall Joints
                for (int i = 0; i < list.Count; i++)
                {
                    List<DimensionedElement> nextNode = list[i];
                    if (modifiedNodeList != null)
                    {
                        DimensionedElement corner = RemoveReferencesWhitchSubsetOtherModifiedTWOWAYS(ref modifiedNodeList, ref nextNode, multipleWallList[i - 1], multipleWallList[i]);
                        if (corner != null)
                        {
                            corners.Add(corner);
                        }

                        multipleListModified.Add(modifiedNodeList);
                    }
                    modifiedNodeList = nextNode;

                }

                // Stores the final list, which has no successor to be compared with.
                multipleListModified.Add(modifiedNodeList);

                foreach (List<DimensionedElement> nodeListModified in multipleListModified)
                {
                    sortedSingleList.AddRange(nodeListModified);
                    SortdimensionedElementList(ref sortedSingleList);
                    AppendReferences(ref referenceArray, RemoveWallNotCenterLinesOutsideReferenceDuplicates(nodeListModified));
                }


                var wallEndListAll = new List<List<DimensionedElement>>();
                if (wallCenterLines)
                {

                    if (lastWall != null)
                    {
                        wallEndListAll = GetFirstAndLastWallEnds(firstWall, lastWall, ref sortedSingleList);
                    }
                    RemoveReferencesFromList(ref sortedSingleList, wallEndsListAll, wallEndListAll);
                }

                referenceArray.Clear();
                referenceArray = RemoveCenterLineReferencesDuplicates(sortedSingleList);

                if (separateDimensionLines)
                {
                    // corners holds the elements returned by the pairwise joint trimming in the
                    // loop above.
                    InsertDimenisonForMultipleWallsSeparatedMultiLines(sortedSingleList, corners);
                }
                else
                {
                    InsertDimenisonForMultipleWallsOneLine(referenceArray, modifiedNodeList);
                }
            }
            else

            if (separateDimensionLines)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    Transaction tr = new Transaction(_uiApp.ActiveUIDocument.Document, "dim");
                    tr.Start();
                    InsertDimensionAsOneLineForWallElementsSeparated(list[i], new XYZ(), multipleWallList[i].Orientation, multipleWallList[i], null, null, false);
                    tr.Commit();
                }
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    Transaction tr = new Transaction(_uiApp.ActiveUIDocument.Document, "dim");
                    tr.Start();
                    // Uses the form's sidePoint to place each wall's dimension line.
                    InsertDimensionAsOneLineForWallElements(list[i], sidePoint, new XYZ(), multipleWallList[i], joinGridDimensions, false);
                    tr.Commit();
                }
            }

        }
        /// <summary>
        /// Reorders the caller's list through the ref parameter, keyed on each element's first
        /// point; every element needs at least one point, or First() throws. The main key is X when
        /// sortByX is set, otherwise Y. ResetXorYorZ fills byX and side, which can trigger further
        /// passes on Z and then Y. OrderBy is stable, so each later pass becomes the main key and
        /// the earlier order breaks ties: for (0,0,5) and (1,0,5), sorting by X then Z keeps the X
        /// order because Z is equal.
        /// </summary>
        private void SortdimensionedElementList(ref List<DimensionedElement> sortedDimensionElements)
        {
            var byX = false;
            var side = false;
            var swapGrids = false;
            ResetXorYorZ(ref byX, ref side, ref swapGrids);

            if (sortByX)
            {
                sortedDimensionElements = sortedDimensionElements.OrderBy(x => x.PointAndReference.First().Point.X).ToList();
            }
            else
            {
                sortedDimensionElements = sortedDimensionElements.OrderBy(x => x.PointAndReference.First().Point.Y).ToList();
            }

            // The Z pass applies when the start and end points share X and Y, meaning a vertical
            // placement line, or when the side or byX flags match the current sortByX setting.
            if (IsXAndYEqual(_startPoint, _endPoint) || side && !sortByX || byX && sortByX)
            {
                sortedDimensionElements = sortedDimensionElements.OrderBy(x => x.PointAndReference.First().Point.Z).ToList();
            }

            if (IsZEqual(_startPoint, _endPoint) && byX && sortByX)
            {
                sortedDimensionElements = sortedDimensionElements.OrderBy(x => x.PointAndReference.First().Point.Y).ToList();
            }

        }

        /// <summary>
        /// Filters wall points in place against wall ends. A wall point that matches no point in
        /// wallEndsListAll is kept. One that matches is kept only if it also matches a point in
        /// wallEndList, the outer ends from GetFirstAndLastWallEnds. So ends at inner joints are
        /// dropped and the outer ends survive. Each wall is rebuilt as a new DimensionedElement
        /// with only its kept points, and it is dropped when none remain.
        /// </summary>
        private void RemoveReferencesFromList(ref List<DimensionedElement> sortedOneList, List<List<DimensionedElement>> wallEndsListAll, List<List<DimensionedElement>> wallEndList)
        {
            var __wallEndsListAll = GetAsOneList(wallEndsListAll);
            var __wallEndList = GetAsOneList(wallEndList);

            List<DimensionedElement> filteredDimensionElements = new List<DimensionedElement>();
            ReferenceArray referenceArray = new ReferenceArray();
            foreach (var el in sortedOneList)
            {
                if (el.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Walls)
                {
                    var forModifiedDimElement = new DimensionedElement(el.ElementId, el.CategoryId);

                    if (el.PointAndReference.Count != 0)
                    {
                        foreach (var pr in el.PointAndReference)
                        {
                            var pt = pr.Point;
                            tempTest(filteredDimensionElements, el, pr.ReferenceAPI);

                            if (!IsWallIntersectionPointEqualToOherElementIntersection(pt, __wallEndsListAll))
                            {
                                forModifiedDimElement.AddPointAndReference(pr.Point, pr.ReferenceAPI);
                                referenceArray.Append(pr.ReferenceAPI);
                            }
                            else
                            {
                                if (IsWallIntersectionPointEqualToOherElementIntersection(pt, __wallEndList))
                                {
                                    forModifiedDimElement.AddPointAndReference(pr.Point, pr.ReferenceAPI);
                                    referenceArray.Append(pr.ReferenceAPI);
                                }
                            }
                        }
                    }

                    if (forModifiedDimElement.PointAndReference != null)
                    {
                        if (forModifiedDimElement.PointAndReference.Count != 0)
                        {
                            filteredDimensionElements.Add(forModifiedDimElement);
                        }
                    }

                }
                else
                {
                    // Non-wall elements pass through unchanged, added once for each of their
                    // points.
                    foreach (var pr in el.PointAndReference)
                    {
                        filteredDimensionElements.Add(el);
                        referenceArray.Append(pr.ReferenceAPI);
                    }
                }
            }
            
            // The filtered list replaces the caller's list through the ref parameter.
            sortedOneList = filteredDimensionElements;
        }

        /// <summary>
        /// Flattens the nested lists in outer-then-inner order; an empty outer list gives an empty
        /// result.
        /// </summary>
        private List<DimensionedElement> GetAsOneList(List<List<DimensionedElement>> multipleList)
        {
            List<DimensionedElement> oneList = new List<DimensionedElement>();
            foreach (var list in multipleList)
            {
                oneList.AddRange(list);
            }
            return oneList;
        }
    }
}
