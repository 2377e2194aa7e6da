/*
 * Narrows and collects Revit dimension references from lists of DimensionedElement entries sorted
 * along a dimension, then places one dimension line through them. Most helpers walk each entry's
 * PointAndReference pairs and keep or drop references by category (walls, grids), by ElementId, or
 * by whether points coincide. They return either a ReferenceArray or a reduced element list.
 * InsertDimensionAsOneLineForElements takes the line ends from the first and last points of the
 * sorted list, adjusts their Z from the form's _startPoint and _endPoint and the Kilnoti check
 * box, and then tries NewDimension with up to three different lines.
 */
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.Revit.SmartDimensions.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static BrinoNo.Geometry.LocationUtils;
using Control = System.Windows.Forms.Control;
using Grid = Autodesk.Revit.DB.Grid;
using Line = Autodesk.Revit.DB.Line;
using Point = Autodesk.Revit.DB.Point;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : Form
    {
        /// <summary>
        /// For walls, a reference is kept only when its point is not almost equal to a point of an
        /// element accepted earlier. Elements of other categories always keep every reference. The
        /// result depends on order: if a wall at point P is accepted and a column at P follows,
        /// both stay. If the column comes first, the later wall's reference at P is dropped.
        /// </summary>
        private ReferenceArray RemoveWallNotCenterLinesOutsideReferenceDuplicates(
            List<DimensionedElement> sortedDimensionElements)
        {
            var elementsForDim     = new List<DimensionedElement>();
            var referenceArray     = new ReferenceArray();

            foreach (DimensionedElement de in sortedDimensionElements)
            {
                if (de.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Walls)
                {
                    if (de.PointAndReference.Count != 0)
                    {
                        foreach (var pointAndReference in de.PointAndReference)
                        {
                            var point = pointAndReference.Point;

                            tempTest(elementsForDim, de, pointAndReference.ReferenceAPI);
                            // The comparison runs only against elementsForDim, which holds
                            // elements already accepted, and skips entries equal to de itself.
                            // Because of that, two points of the same wall are never tested
                            // against each other.
                            if (!IsWallIntersectionPointEqualToOherElementIntersection(point, elementsForDim, de))
                            {
                                // de is added once per accepted pair, so elementsForDim can list
                                // the same element several times. This does not change the Any
                                // checks.
                                elementsForDim.Add(de);
                                referenceArray.Append(pointAndReference.ReferenceAPI);
                            }
                        }

                    }
                }
                else
                {
                    foreach (var pointAndReference in de.PointAndReference)
                    {
                        elementsForDim.Add(de);
                        referenceArray.Append(pointAndReference.ReferenceAPI);
                    }
                }
            }

            return referenceArray;
        }

        /// <summary>
        /// A grid is dropped as a whole, with all its references, when a point of a non-grid
        /// element lies one unit to either side of the grid's first point along X. References of
        /// other categories pass through unchanged and in their original order.
        /// </summary>
        private ReferenceArray RemoveGridAndWallCenterReferenceDuplicates(
            List<DimensionedElement> sortedDimensionElements)
        {
            var referenceArray = new ReferenceArray();

            foreach (DimensionedElement de in sortedDimensionElements)
            {
                if (de.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Grids)
                {
                    if (de.PointAndReference.Count != 0)
                    {
                        // Only the first pair's point stands for the grid, so any other points the
                        // grid has are never tested.
                        var gridIntersectPoint = de.PointAndReference[0].Point;
                        if (!IsGridIntersectionPointEqualToOherElementIntersection(gridIntersectPoint, sortedDimensionElements))
                        {
                            foreach (var pointAndReference in de.PointAndReference)
                            {
                                referenceArray.Append(pointAndReference.ReferenceAPI);
                            }
                        }

                    }
                }
                else
                {
                    foreach (var pointAndReference in de.PointAndReference)
                    {
                        referenceArray.Append(pointAndReference.ReferenceAPI);
                    }
                }
            }

            return referenceArray;
        }

        /// <summary>
        /// Returns only grid entries that have at least one pair, keeping the first entry for each
        /// ElementId. Entries of any other category are left out. For example, [gridA, wall, gridA,
        /// gridB] gives [gridA, gridB].
        /// </summary>
        private List<DimensionedElement> RemoveGridDuplicates(List<DimensionedElement> sortedDimensionElements)
        {
            var referenceArray = new ReferenceArray();
            var des = new List<DimensionedElement>();
            foreach (DimensionedElement de in sortedDimensionElements)
            {
                if (de.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Grids)
                {
                    if (de.PointAndReference.Count != 0)
                    {
                        if (!des.Any(x => x.ElementId == de.ElementId))
                        {
                            foreach (var pointAndReference in de.PointAndReference)
                            {
                                referenceArray.Append(pointAndReference.ReferenceAPI);
                            }
                            des.Add(de);
                        }
                    }
                }
            }
            return des;
        }

        /// <summary>
        /// Same deduplication as RemoveGridDuplicates, but non-grid entries are kept in their
        /// original positions, even when they have no pairs. Grids without pairs are dropped. For
        /// example, [gridA, wall, gridA] gives [gridA, wall].
        /// </summary>
        private List<DimensionedElement> RemoveGridDuplicatesLeaveOther(List<DimensionedElement> sortedDimensionElements)
        {
            var referenceArray = new ReferenceArray();
            var des = new List<DimensionedElement>();
            foreach (DimensionedElement de in sortedDimensionElements)
            {
                if (de.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Grids)
                {
                    if (de.PointAndReference.Count != 0)
                    {
                        if (!des.Any(x => x.ElementId == de.ElementId))
                        {
                            foreach (var pointAndReference in de.PointAndReference)
                            {
                                referenceArray.Append(pointAndReference.ReferenceAPI);
                            }
                            des.Add(de);
                        }
                    }
                }
                else
                {
                    des.Add(de);
                }
            }
            return des;
        }

        /// <summary>
        /// Builds two probe points shifted by exactly one unit in X, which is one foot in Revit
        /// internal units, and compares them in XY with IsXAndYEqual. For a grid point (10, 5, 0)
        /// the probes are (9, 5, 0) and (11, 5, 0). The grid point itself is not one of the probes.
        /// </summary>
        private bool IsGridIntersectionPointEqualToOherElementIntersection(XYZ gridIntersectPoint, List<DimensionedElement> sortedDimensionElements)
        {
            var gridIntersectingPointShifted1 = new XYZ(gridIntersectPoint.X - 1, gridIntersectPoint.Y, gridIntersectPoint.Z);
            var gridIntersectingPointShifted2 = new XYZ(gridIntersectPoint.X + 1, gridIntersectPoint.Y, gridIntersectPoint.Z);
            // The category test sits inside the inner lambda, so every point of a grid element
            // fails the match. Only points of non-grid elements can make this true.
            var anyIntersections1 = sortedDimensionElements.Any(
                x => x.PointAndReference.Any(y => IsXAndYEqual(y.Point, gridIntersectingPointShifted1) && x.CategoryId.IntegerValue != (int)BuiltInCategory.OST_Grids));
            var anyIntersections2 = sortedDimensionElements.Any(
                x => x.PointAndReference.Any(y => IsXAndYEqual(y.Point, gridIntersectingPointShifted2) && x.CategoryId.IntegerValue != (int)BuiltInCategory.OST_Grids));

            if (anyIntersections1 || anyIntersections2)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// True when any non-grid element has a point whose unit offset from the grid point passes
        /// IsUpright against the given direction.
        /// </summary>
        private bool IsGridIntersectionPointDuplicatingWithOtherElementPoint(XYZ gridIntersectPoint, List<DimensionedElement> sortedDimensionElements, XYZ dirVecUprightToDimension)
        {
            var anyIntersections = sortedDimensionElements.Any(
                x => x.PointAndReference.Any(y => IsUpright(y.Point.Subtract(gridIntersectPoint).Normalize(), dirVecUprightToDimension)) && x.CategoryId.IntegerValue != (int)BuiltInCategory.OST_Grids);

            if (anyIntersections)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Exact-point version that ignores the element de, so the points of de never match
        /// themselves.
        /// </summary>
        private bool IsWallIntersectionPointEqualToOherElementIntersection(
            XYZ wallIntersectPoint, 
            List<DimensionedElement> sortedDimensionElements,
            DimensionedElement de)
        {
            var anyIntersections =
                sortedDimensionElements.Any(
                    x => !x.Equals(de) && x.PointAndReference.Any(y => y.Point.IsAlmostEqualTo(wallIntersectPoint)));

            return anyIntersections;
        }

        /// <summary>
        /// Overload without the exclusion. If the wall's own element is in the list, its own points
        /// will match.
        /// </summary>
        private bool IsWallIntersectionPointEqualToOherElementIntersection(
            XYZ wallIntersectPoint,
            List<DimensionedElement> sortedDimensionElements)
        {
            var anyIntersections =
                sortedDimensionElements.Any(
                    x => x.PointAndReference.Any(y => y.Point.IsAlmostEqualTo(wallIntersectPoint)));

            return anyIntersections;
        }

        private bool tempTest(List<DimensionedElement> sortedDimensionElements, DimensionedElement de, Reference r)
        {
            var anyReferences =
                sortedDimensionElements.Any(
                    x => !x.Equals(de) && x.PointAndReference.Any(y => Equals(y.ReferenceAPI, r)));
            var anyReferences1 =
                sortedDimensionElements.Any(
                    x => !x.Equals(de) && x.PointAndReference.Any(y => y.ReferenceAPI == r));
            return false;
        }

        /// <summary>
        /// Places a single dimension through the sorted elements. Document.Create.NewDimension
        /// changes the model, so Revit requires an open transaction around this call.
        /// </summary>
        private void InsertDimensionAsOneLineForElements(List<DimensionedElement> sortedDimensionElements)
        {
            

            var ra = new ReferenceArray();
            ra = CollectAllReferencesFromDimensionList(sortedDimensionElements);
            XYZ startPoint = null;
            XYZ endPoint = null;

            // An empty list places nothing.
            if (sortedDimensionElements.Count == 0)
            {
                return;
            }
            else
            {
                // A single element needs at least two pairs: its first and last points become the
                // ends of the line. With one pair there is nothing to measure, so the method
                // returns.
                if (sortedDimensionElements.Count == 1)
                {
                    if (sortedDimensionElements[0].PointAndReference != null)
                    {
                        if (sortedDimensionElements[0].PointAndReference.Count > 1)
                        {
                            startPoint = sortedDimensionElements[0].PointAndReference.First().Point;
                            endPoint = sortedDimensionElements[0].PointAndReference.Last().Point;
                        }
                        else
                            return;
                    }
                    
                }
                else
                {
                    // With several elements, the line runs from the first pair of the first
                    // element to the last pair of the last one. This relies on the list being
                    // sorted along the dimension. First() and Last() throw if either end element
                    // has no pairs.
                    startPoint = sortedDimensionElements.First().PointAndReference.First().Point;
                    endPoint = sortedDimensionElements.Last().PointAndReference.Last().Point;
                }
                var isVerticalAndSurePoint = false;
                var isVertical = false;
                var isHorizontalVertical = false;
                // ResetXorYorZ sets the three orientation flags through ref.
                ResetXorYorZ(ref isVerticalAndSurePoint, ref isVertical, ref isHorizontalVertical);
                // When the vertical flags are set, the Kilnoti box is checked, and the stored
                // _startPoint and _endPoint differ in XY, both ends are moved to _startPoint's Z.
                // The line then lies at that stored height.
                if ((isVertical || isVerticalAndSurePoint) && checkBoxKilnoti.Checked)
                {
                    if (!IsXAndYEqual(_startPoint, _endPoint))
                    {
                        startPoint = new XYZ(startPoint.X, startPoint.Y, _startPoint.Z);
                        endPoint = new XYZ(endPoint.X, endPoint.Y, _startPoint.Z);
                    }
                    
                }
                // In the horizontal-vertical case both ends are always moved to _startPoint's Z.
                if (isHorizontalVertical)
                {
                    startPoint = new XYZ(startPoint.X, startPoint.Y, _startPoint.Z);
                    endPoint = new XYZ(endPoint.X, endPoint.Y, _startPoint.Z);
                }

                Line l1 = null;
                // If the line cannot be built from the adjusted ends, it is rebuilt from the
                // unadjusted first and last points. A second failure here is not caught.
                try
                {
                     l1 = LineUtils.NewLineBound(startPoint, endPoint);
                }
                catch (Exception)
                {
                    startPoint = sortedDimensionElements.First().PointAndReference.First().Point;
                    endPoint = sortedDimensionElements.Last().PointAndReference.Last().Point;
                    l1 = LineUtils.NewLineBound(startPoint, endPoint);
                    
                }
                var activeView = _uiApp.ActiveUIDocument.Document.ActiveView;
                // Three attempts in turn: the line as built, the same line reversed, and a line
                // from the stored _startPoint to _endPoint. References are filtered again on each
                // attempt because the filter depends on the line direction. The third attempt does
                // not apply SetConiniousLineStyle. If all three fail, the method returns without
                // placing a dimension.
                try
                {
                    ra = RemoveAllElementsWithWouldProduceZeroInDimension(sortedDimensionElements, l1.Direction);
                    var ds =
                        _uiApp.ActiveUIDocument.Document.Create.NewDimension(
                            activeView, l1, ra);
                    SetConiniousLineStyle(ds);
                }
                catch (Exception ex)
                {
                    try
                    {
                        // endPoint and startPoint here hold whatever values the steps above left,
                        // so after the fallback in the first catch they are the unadjusted points.
                        l1 = LineUtils.NewLineBound(endPoint, startPoint);
                        ra = RemoveAllElementsWithWouldProduceZeroInDimension(sortedDimensionElements, l1.Direction);
                        var ds =
                            _uiApp.ActiveUIDocument.Document.Create.NewDimension(
                                activeView, l1, ra);
                        SetConiniousLineStyle(ds);
                    }
                    catch (Exception ex1)
                    {
                        try
                        {
                            l1 = LineUtils.NewLineBound(_startPoint, _endPoint);
                            ra = RemoveAllElementsWithWouldProduceZeroInDimension(sortedDimensionElements, l1.Direction);
                            var ds =
                                _uiApp.ActiveUIDocument.Document.Create.NewDimension(
                                    activeView, l1, ra);
                        }
                        catch (Exception exception)
                        {
                            return;
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Skips a reference when any element already in checkList has a point that coincides with
        /// it, or whose unit offset from it passes IsUpright with dimVec. Points of the same
        /// element are not tested against each other, because an element joins checkList only after
        /// all its pairs are handled.
        /// </summary>
        private ReferenceArray RemoveAllElementsWithWouldProduceZeroInDimension(List<DimensionedElement> sortedDimensionElements,
            XYZ dimVec)
        {
            var ra = new ReferenceArray();
            var addRef = true;
            var checkList = new List<DimensionedElement>();
            foreach (DimensionedElement de in sortedDimensionElements)
            {
                // addRef ends up reflecting only the element's last pair. If pair p1 is kept and
                // the last pair p2 is skipped, p1's reference is already in ra, but the element
                // stays out of checkList and later points are never compared with p1.
                addRef = true;
                foreach (var pr in de.PointAndReference)
                {
                    if (!checkList.Any(x => x.PointAndReference.Any(y => IsUpright(y.Point.Subtract(pr.Point).Normalize(), dimVec) || 
                                                                    y.Point.Subtract(pr.Point).Normalize().IsZeroLength())))
                    {
                        ra.Append(pr.ReferenceAPI);
                        addRef = true;
                    }

                    else
                    {
                        addRef = false;
                    }
                }
                if (addRef)
                    checkList.Add(de);
            }

            return ra;
        }

        /// <summary>
        /// Appends every reference in list order without any check, duplicates included.
        /// </summary>
        private ReferenceArray CollectAllReferencesFromDimensionListNoFilter(List<DimensionedElement> sortedDimensionElements)
        {
            var dic = new Dictionary<ElementId, Reference>();
            var checkList = new List<XYZ>();
            var ra = new ReferenceArray();
            foreach (DimensionedElement de in sortedDimensionElements)
            {
                foreach (var pr in de.PointAndReference)
                {
                    ra.Append(pr.ReferenceAPI);
                }

            }

            return ra;
        }

        /// <summary>
        /// The first reference seen for each element id goes in through dic.Add. Dictionary.Add
        /// throws ArgumentException on a repeated key, which sends later references of the same
        /// element into the catch block. There they are kept only if their point is not almost
        /// equal to a point kept before. A failure in GetElementFromReference, or a null element,
        /// takes the same path.
        /// </summary>
        private ReferenceArray CollectAllReferencesFromDimensionList(List<DimensionedElement> sortedDimensionElements)
        {
            var dic = new Dictionary<ElementId, Reference>();
            var checkList = new List<XYZ>();
            var ra = new ReferenceArray();
            foreach (DimensionedElement de in sortedDimensionElements)
            {
                foreach (var pr in de.PointAndReference)
                {
                    try
                    {
                        // On this path no point check is made, so a new element whose point
                        // matches an earlier one is still appended.
                        dic.Add(GetElementFromReference(pr.ReferenceAPI, _uiApp).Id, pr.ReferenceAPI);
                        checkList.Add(pr.Point);
                        ra.Append(pr.ReferenceAPI);
                    }
                    catch (Exception ex)
                    {
                        // Example: wall W has r1 at P1 and r2 at P2. r1 goes in through the
                        // dictionary. r2 hits the repeated key and lands here, and because P2 is
                        // not almost equal to P1, it is appended.
                        var anyPoint = false;
                        foreach (var xyz in checkList)
                        {
                            if (xyz.IsAlmostEqualTo(pr.Point))
                            {
                                anyPoint = true;
                            }
                        }
                        if(anyPoint)
                            continue;
                        ra.Append(pr.ReferenceAPI);
                        checkList.Add(pr.Point);
                    }
                }

            }

            return ra;
        }


        /// <summary>
        /// Collects all references of wall entries in list order. Other categories are ignored.
        /// </summary>
        private ReferenceArray CollectWallReferencesFromReferenceList(List<DimensionedElement> dimensionedElements)
        {
            var references = new ReferenceArray();
            foreach (DimensionedElement de in dimensionedElements)
            {
                if (de.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Walls)
                {
                    foreach (var pointAndReference in de.PointAndReference)
                    {
                        references.Append(pointAndReference.ReferenceAPI);
                    }
                }
            }

            return references;
        }

        /// <summary>
        /// Clears wallsReferenceArray, then adds the overall first and last pair of the list to
        /// dimTheOneWall. openingReferenceArray is not cleared, only appended to. The list must not
        /// be empty, and its first and last entries must have pairs, or First() and Last() throw.
        /// </summary>
        private void CollectOpeningReferencesFromReferenceList(
            List<DimensionedElement> dimensionedElements, 
            DimensionedElement dimTheOneWall,
            ref ReferenceArray wallsReferenceArray,
            ref ReferenceArray openingReferenceArray)
        {
            wallsReferenceArray.Clear();
            dimTheOneWall.AddPointAndReference(
                dimensionedElements.First().PointAndReference.First().Point,
                dimensionedElements.First().PointAndReference.First().ReferenceAPI);
            dimTheOneWall.AddPointAndReference(
                dimensionedElements.Last().PointAndReference.Last().Point,
                dimensionedElements.Last().PointAndReference.Last().ReferenceAPI);

            // Wall references are gathered only when dimTheOneWall does not hold exactly two pairs
            // after the two adds. A point already in dimTheOneWall is skipped there, and the
            // overall first and last references are then appended at the end, not in sorted
            // position.
            if (dimTheOneWall.PointAndReference.Count != 2)
            {
                foreach (DimensionedElement de in dimensionedElements)
                {
                    if (de.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Walls)
                    {
                        foreach (var pointAndReference in de.PointAndReference)
                        {
                            if (dimTheOneWall.PointAndReference.Any(x => x.Point.IsAlmostEqualTo(pointAndReference.Point)))
                                continue;
                            wallsReferenceArray.Append(pointAndReference.ReferenceAPI);
                        }
                    }
                }
                wallsReferenceArray.Append(dimensionedElements.First().PointAndReference.First().ReferenceAPI);
                wallsReferenceArray.Append(dimensionedElements.Last().PointAndReference.Last().ReferenceAPI);
            }
            

            // Every pair held by dimTheOneWall, including any it had before this call, feeds
            // openingReferenceArray.
            foreach (var pointAndReference in dimTheOneWall.PointAndReference)
            {
                openingReferenceArray.Append(pointAndReference.ReferenceAPI);
            }
        }


        /// <summary>
        /// Collects all references of grid entries in list order.
        /// </summary>
        private ReferenceArray CollectGridReferencesFromReferenceList(
            List<DimensionedElement> dimensionedElements)
        {
            var references = new ReferenceArray();
            foreach (DimensionedElement de in dimensionedElements)
            {
                if (de.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Grids)
                {
                    foreach (var pointAndReference in de.PointAndReference)
                    {
                        references.Append(pointAndReference.ReferenceAPI);
                    }
                }
            }

            return references;
        }

        /// <summary>
        /// Returns the grid entries themselves, in order, including grids with no pairs.
        /// </summary>
        private List<DimensionedElement> CollectGridDimensionElementsFromList(
            List<DimensionedElement> dimensionedElements)
        {
            var dimensionedElementsList = new List<DimensionedElement>();
            foreach (DimensionedElement de in dimensionedElements)
            {
                if (de.CategoryId.IntegerValue == (int)BuiltInCategory.OST_Grids)
                {
                    dimensionedElementsList.Add(de);
                }
            }

            return dimensionedElementsList;
        }


        /// <summary>
        /// A joined wall qualifies when it connects to theOneWall by ends, passes
        /// Hellper.IsWallValid, and its location line passes IsUpright with theOneWall's line. One
        /// candidate is returned directly. With several, the first one IsElementVisibleInView
        /// returns for the active view is chosen. With none, or none visible, the result is null.
        /// </summary>
        private Wall ConnectingByEndsList0Wall(Wall theOneWall, List<Wall> joinedWalls)
        {
            var connectedWalls = new List<Wall>();
            var selectedLine = GetLocationLineFromWall(theOneWall);
            foreach (var wall in joinedWalls)
            {
                if (ConnectingByEnds0Wall(theOneWall, wall))
                {
                    if (Hellper.IsWallValid(wall))
                    {
                        if (IsUpright(selectedLine, LocationUtils.GetLocationCurveCurve(wall) as Line))
                        {
                            connectedWalls.Add(wall);
                        }
                    }
                }
            }
            if (connectedWalls.Count == 1)
            {
                return connectedWalls[0];
            }

            if (connectedWalls.Count > 0)
            {
                var visibleInView = IsElementVisibleInView(_uiApp.ActiveUIDocument.Document, _uiApp.ActiveUIDocument.Document.ActiveView, connectedWalls.Cast<Element>().ToList());
                if (visibleInView.Count != 0)
                {
                    return (Wall)visibleInView[0];
                }
            }
            return null;
            
        }
        
    }
}
