/*
 * Builds dimension points and face references along a line through a selected wall and hands them
 * to dimension insertion routines. The wall's location line is stretched and set to a measuring
 * elevation, which comes from the given height or the level settings plus the level's
 * ProjectElevation. That line is intersected with every visible wall near the master wall. The
 * integer mode decides which points are kept: outer faces with wall ends or grids, inner opening
 * faces, or walls met on each side. The collected items are sorted along X, Y or Z and inserted as
 * one or separated dimension lines. All of this runs inside a single Revit transaction. Form
 * fields such as sortByX, _startPoint, _endPoint, _modifiedStartPoint, _modifiedEndPoint,
 * lastMasterWall and pickedSideOrientation are shared with the helper methods.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.Revit.SmartDimensions.Core;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// ApdorotiWallaXMLDELETE with no measuring height given: the height comes from the level
        /// settings.
        /// </summary>
        private List<DimensionedElement> ApdorotiWalla(Wall oneOfMultipleWall, Dictionary<ElementId, DimensionCreationMode> dimInfo, bool getGrids, int mode, bool getWallCenterLines, bool separateDimensionLines, bool removeGridDuplicates, bool onlyOneWall, List<Wall> masterWalls)
        {
            // Zero as measuringHeight selects the CollectLevelParamsFromXML branch in the worker,
            // and openingCenterline is passed as false.
            return ApdorotiWallaXMLDELETE(oneOfMultipleWall, dimInfo, getGrids, mode, getWallCenterLines, separateDimensionLines, removeGridDuplicates, onlyOneWall, 0, false, masterWalls);
        }

        /// <summary>
        /// Handles five modes. Mode 1 keeps outer faces plus wall ends or connecting walls. Mode 2
        /// keeps inner opening faces. Mode 3 keeps walls met on both sides. Mode 4 is mode 3 plus
        /// the master wall's inner faces. Mode 5 is mode 1 with grids instead of wall ends. Returns
        /// the sorted list it built, not what the insertion helpers create.
        /// </summary>
        private List<DimensionedElement> ApdorotiWallaXMLDELETE(Wall oneOfMultipleWall, Dictionary<ElementId, DimensionCreationMode> dimInfo, bool getGrids, int mode, bool getWallCenterLines, bool separateDimensionLines, bool removeGridDuplicates, bool onlyOneWall, double measuringHeight, bool openingCenterline, List<Wall> masterWalls)
        {
            // Kept in a form field; the parameter itself is also passed straight to
            // DoIntersectingWallsInOneSide in mode 3.
            wallCenterLines = getWallCenterLines;
            Line hypotheticalVerticalLine = null;
            int originalMode = 0;
            // Mode 4 runs the mode 3 branch, and originalMode keeps the 4 so the extra inner-face
            // step after the loop runs.
            if (mode == 4)
            {
                mode = 3;
                originalMode = 4;
            }
            // Mode 5 runs the mode 1 branch, and originalMode keeps the 5 so grids replace the
            // wall-end lookup there.
            if (mode == 5)
            {
                mode = 1;
                originalMode = 5;
            }
            Wall masterWall = oneOfMultipleWall;
            lastMasterWall = masterWall;
            // The wall's Orientation vector offsets the side lines in mode 3 and is passed to the
            // insertion methods.
            XYZ orientation = masterWall.Orientation;
            List<Wall> walls = null;
            GetWallThickness(masterWall);
            Wall wall = masterWall;
            // Both casts require a wall whose location is a straight line; a curved wall's Arc
            // fails the Line cast with InvalidCastException.
            LocationCurve location = (LocationCurve)((Element)wall).Location;
            Line curve = (Line)location.Curve;
            _startPoint = CurveUtils.GetEndPoint(curve, 0);
            _endPoint = CurveUtils.GetEndPoint(curve, 1);
            bool lineFixed = false;
            checkBoxKilnoti.Checked = false;
            Transaction transaction = new Transaction(_uiApp.ActiveUIDocument.Document, "name");
            // The transaction stays open through the collection and the insertion calls and is
            // committed only at the end.
            transaction.Start();
            // GenLevel is null for views with no associated level, such as sections, which sends
            // control to the fallback below.
            Level level = _uiApp.ActiveUIDocument.Document.ActiveView.GenLevel;
            double elevation = 0.0;
            // A non-zero measuringHeight is an offset above the level. For example, 3 with a level
            // at ProjectElevation 10 gives an elevation of 13 in Revit internal units.
            if (measuringHeight != 0)
            {
                elevation = measuringHeight;
            }
            else
            {
                elevation = CollectLevelParamsFromXML(level);
            }
            if (level != null)
            {
                elevation += level.ProjectElevation;
            }
            ViewType viewType = _uiApp.ActiveUIDocument.Document.ActiveView.ViewType;
            // Without a view level, the same computation is repeated with the wall's own level; if
            // that is also null, the elevation is just the offset.
            if (level == null)
            {
                level = LevelUtils.GetLevel(oneOfMultipleWall, false);
                if (measuringHeight != 0)
                {
                    elevation = measuringHeight;
                }
                else
                {
                    elevation = CollectLevelParamsFromXML(level);
                }
                if (level != null)
                {
                    elevation += level.ProjectElevation;
                }
            }
            bool resetX = false;
            bool resetY = false;
            bool resetZ = false;
            // The reset flags and sortByX chosen here pick the sort axis for every ordering done
            // below.
            ResetXorYorZ(ref resetX, ref resetY, ref resetZ);
            SetSortByX();
            // Fresh copies are taken so the reassignments below leave _startPoint and _endPoint at
            // the wall's real ends, which the axis checks later compare.
            _modifiedStartPoint = new XYZ(_startPoint.X, _startPoint.Y, _startPoint.Z);
            _modifiedEndPoint = new XYZ(_endPoint.X, _endPoint.Y, _endPoint.Z);
            XYZ outlineMin = null;
            XYZ outlineMax = null;
            // Each end is pushed one unit outward along the wall. A wall from (0,0,0) to (10,0,0)
            // gives outlineStart (-1,0,0) and outlineEnd (11,0,0) for the search box.
            XYZ outlineEnd = _modifiedEndPoint + ((_modifiedEndPoint - _modifiedStartPoint).Normalize() * 1);
            XYZ outlineStart = _modifiedStartPoint + ((_modifiedStartPoint - _modifiedEndPoint).Normalize() * 1);
            getOulinePoints(outlineStart, outlineEnd, ref outlineMin, ref outlineMax, level, false, 0.0);
            Outline outline = new Outline(outlineMin, outlineMax);
            LineUtils.NewLineBound(outlineMin, outlineMax);
            BoundingBoxIntersectsFilter boundingBoxIntersectsFilter = new BoundingBoxIntersectsFilter(outline);
            // The 0.1 tolerance widens the box test, so walls just touching the box are also
            // collected.
            boundingBoxIntersectsFilter.Tolerance = 0.1;
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
            IList<Element> elements = filteredElementCollector.OfCategory(BuiltInCategory.OST_Walls).WherePasses(boundingBoxIntersectsFilter).ToElements();
            // Only walls visible in the active view are kept, and later loops work on this
            // filtered list.
            elements = IsElementVisibleInView(_uiApp.ActiveUIDocument.Document, _uiApp.ActiveUIDocument.Document.ActiveView, elements);
            walls = GetAllWallsFromElementsList(elements);
            // walls is the list handed to the wall-end helpers; the master's joined walls are
            // removed from it by RemoveMasterWallsJoinedWalls.
            RemoveMasterWallsJoinedWalls(wall, ref walls);
            // The ends are pushed 100 units outward so the line crosses every nearby wall. The
            // wall (0,0)-(10,0) becomes (-100,0)-(110,0), and both ends are then set to the
            // measuring elevation.
            XYZ extendedEndPoint = _modifiedEndPoint + ((_modifiedEndPoint - _modifiedStartPoint).Normalize() * 100);
            _modifiedEndPoint = extendedEndPoint;
            XYZ extendedStartPoint = _modifiedStartPoint + ((_modifiedStartPoint - _modifiedEndPoint).Normalize() * 100);
            _modifiedStartPoint = extendedStartPoint;
            _modifiedEndPoint = new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, elevation);
            _modifiedStartPoint = new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, elevation);
            Line unbound = LineUtils.NewLineBound(_modifiedStartPoint, _modifiedEndPoint);
            List<Face> intersectedFaces = new List<Face>();
            List<DimensionedElement> dimensionedElements = new List<DimensionedElement>();
            // Iterates the visible elements, not the walls list, so every nearby wall is
            // intersected with the same line.
            foreach (Element element in elements)
            {
                // Elements rejected by Hellper.IsWallValid are skipped before any geometry work.
                if (!Hellper.IsWallValid(element))
                    continue;
                // FindIntersectionsMethod appends faces by ref, and the code below pairs
                // intersectedFaces[i] with intersectionPoints[i], so the list must start empty for
                // each element.
                intersectedFaces.Clear();
                // Outside section views, the line is rebuilt from the extended ends and a point at
                // the wall start set to the elevation; in sections the line built above is kept.
                if (!lineFixed)
                {
                    XYZ levelStartPoint = new XYZ(_startPoint.X, _startPoint.Y, elevation);
                    if (level != null)
                    {
                        if (viewType != ViewType.Section)
                            unbound = CreateNewLineResetNeededCoordinate(_modifiedStartPoint, _modifiedEndPoint, levelStartPoint);
                    }
                    else if (viewType != ViewType.Section)
                        unbound = CreateNewLineResetNeededCoordinate(_modifiedStartPoint, _modifiedEndPoint, levelStartPoint);
                }
                List<XYZ> intersectionPoints = IntersectionUtils.FindIntersectionsMethod(unbound, element, ref intersectedFaces, _uiApp);
                // At least two hits are needed to give a pair of faces to dimension between.
                if (intersectionPoints.Count >= 2 && element is Wall)
                {
                    if (intersectedFaces.Count == 0)
                        continue;

                    // A first face whose reference resolves to a FamilySymbol is not treated as
                    // wall geometry, so the element is skipped.
                    if (GetElementFromReference(intersectedFaces[0].Reference, _uiApp) is FamilySymbol)
                        continue;

                    DimensionedElement wallDimension = new DimensionedElement(element.Id, element.Category.Id);
                    if (mode == 1 && element.Id == wall.Id)
                    {
                        // With more than two hits, the points are paired with their faces and
                        // sorted along the chosen axis, and only the extremes are kept. Hits at X
                        // = 2, 2.5, 2.8 and 3 keep 2 and 3 as the outer faces.
                        if (intersectionPoints.Count > 2)
                        {
                            List<PointAndReference> sortedPoints = new List<PointAndReference>();
                            for (int index = 0; index < intersectionPoints.Count; ++index)
                            {
                                PointAndReference pointAndReference = new PointAndReference(intersectionPoints[index], intersectedFaces[index].Reference);
                                sortedPoints.Add(pointAndReference);
                            }
                            sortedPoints = sortByX ? sortedPoints.OrderBy(x => x.Point.X).ToList() : sortedPoints.OrderBy(x => x.Point.Y).ToList();
                            // If the wall's ends share X and Y, or the reset flag matches the sort
                            // axis, the order is taken along Z instead.
                            if (IsXAndYEqual(_startPoint, _endPoint) || (resetY && !sortByX) || (resetX && sortByX))
                                sortedPoints = sortedPoints.OrderBy(x => x.Point.Z).ToList();
                            if (IsZEqual(_startPoint, _endPoint) && resetX && sortByX)
                                sortedPoints = sortedPoints.OrderBy(x => x.Point.Y).ToList();
                            wallDimension.AddPointAndReference(sortedPoints.First().Point, sortedPoints.First().ReferenceAPI, null);
                            wallDimension.AddPointAndReference(sortedPoints.Last().Point, sortedPoints.Last().ReferenceAPI, null);
                            dimensionedElements.Add(wallDimension);
                        }
                        else
                        {
                            // With exactly two hits, they are used in the order the intersection
                            // returned.
                            wallDimension.AddPointAndReference(intersectionPoints[0], intersectedFaces[0].Reference, null);
                            wallDimension.AddPointAndReference(intersectionPoints[1], intersectedFaces[1].Reference, null);
                            dimensionedElements.Add(wallDimension);
                        }
                        // Builds a second pair from the first and last hits in returned, unsorted
                        // order; this pair is what the wall-end lookup receives.
                        DimensionedElement dimEl = null;
                        if (intersectionPoints.Count != 0)
                        {
                            dimEl = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                            for (int index = 0; index < intersectionPoints.Count; ++index)
                                dimEl.AddPointAndReference(intersectionPoints[index], intersectedFaces[index].Reference, null);
                            DimensionedElement outerPoints = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                            outerPoints.AddPointAndReference(dimEl.PointAndReference.First().Point, dimEl.PointAndReference.First().ReferenceAPI, null);
                            outerPoints.AddPointAndReference(dimEl.PointAndReference.Last().Point, dimEl.PointAndReference.Last().ReferenceAPI, null);
                            dimEl = outerPoints;
                        }
                        LocationCurve wallLocation = (LocationCurve)((Element)masterWall).Location;
                        Line wallLine = (Line)wallLocation.Curve;
                        XYZ wallStart = CurveUtils.GetEndPoint(wallLine, 0);
                        XYZ wallEnd = CurveUtils.GetEndPoint(wallLine, 1);
                        wallStart = new XYZ(wallStart.X, wallStart.Y, elevation);
                        wallEnd = new XYZ(wallEnd.X, wallEnd.Y, elevation);
                        // The list is emptied, so after this branch it holds only what the end
                        // lookup or the grid lookup adds.
                        dimensionedElements.Clear();
                        if (originalMode != 5)
                            GetWallEndsOrConnectingWallsOuterFaces(masterWall, walls, dimEl, ref dimensionedElements, unbound, wallStart, wallEnd, masterWalls);
                        if (originalMode == 5)
                            getGridsInLine(unbound, ref dimensionedElements);
                    }
                    if (mode == 2 && element.Id == wall.Id)
                    {
                        DimensionedElement openingsDimension = new DimensionedElement(element.Id, element.Category.Id);
                        // AddReferencesCheckForSystemOpenings fills openingsDimension from the
                        // faces and points.
                        AddReferencesCheckForSystemOpenings(intersectedFaces, intersectionPoints, openingsDimension, oneOfMultipleWall);
                        DimensionedElement innerPoints = new DimensionedElement(element.Id, element.Category.Id);
                        // The first and last references are the wall's outer faces and are
                        // dropped. Six references keep indices 1 to 4, and two or fewer add
                        // nothing.
                        int lastIndex = openingsDimension.PointAndReference.Count - 1;
                        for (int index = 0; index < openingsDimension.PointAndReference.Count; ++index)
                        {
                            if (index != 0 && index != lastIndex)
                            {
                                PointAndReference pointAndReference = openingsDimension.PointAndReference[index];
                                innerPoints.AddPointAndReference(pointAndReference.Point, pointAndReference.ReferenceAPI, null);
                            }
                        }
                        if (innerPoints.PointAndReference != null && innerPoints.PointAndReference.Count != 0)
                            dimensionedElements.Add(innerPoints);
                    }
                    if (mode == 3)
                    {
                        // Mode 3 rebuilds walls from the walls joined to or crossing the master
                        // wall before scanning each side.
                        if (element is Wall && element.Id == wall.Id)
                        {
                            XYZ start1 = CurveUtils.GetEndPoint(curve, 0);
                            XYZ end1 = CurveUtils.GetEndPoint(curve, 1);
                            List<Wall> allWalls = GetAllWallsFromElementsList(elements);
                            walls = FindWallsJoinedWithWall(wall, allWalls);
                            FindWallsJoinedWithWall90Degr(wall, allWalls);
                            AddIntersectingWalls(wall, allWalls, ref walls);
                            RemoveMasterWallsJoinedWalls(wall, ref walls);
                            XYZ startPoint = null;
                            XYZ endPoint = null;
                            // Side 0 is the negative (minus orientation) side and side 1 the
                            // positive one; each gets a line offset one unit from the wall line.
                            int side = 0;
                            while (side < 2)
                            {
                                bool plus = true;
                                if (side == 0)
                                    plus = false;
                                // In sections the negative side subtracts the orientation, so
                                // its offset mirrors the positive side.
                                if (viewType == ViewType.Section)
                                {
                                    if (plus)
                                    {
                                        startPoint = start1 + orientation * 1;
                                        endPoint = end1 + orientation * 1;
                                    }
                                    else
                                    {
                                        startPoint = start1 - orientation * 1;
                                        endPoint = end1 - orientation * 1;
                                    }
                                }
                                else
                                {
                                    if (plus)
                                    {
                                        startPoint = start1 + orientation * 1;
                                        endPoint = end1 + orientation * 1;
                                    }
                                    else
                                    {
                                        startPoint = start1 - orientation * 1;
                                        endPoint = end1 - orientation * 1;
                                    }
                                }
                                // The side line is stretched 100 units each way and set to the
                                // elevation, matching the main line.
                                endPoint += (endPoint - startPoint).Normalize() * 100;
                                startPoint += (startPoint - endPoint).Normalize() * 100;
                                startPoint = new XYZ(startPoint.X, startPoint.Y, elevation);
                                endPoint = new XYZ(endPoint.X, endPoint.Y, elevation);
                                Line sideLine = LineUtils.NewLineBound(startPoint, endPoint);
                                // Wall ends found on this side are appended first, then
                                // DoIntersectingWallsInOneSide adds the walls crossing it.
                                List<DimensionedElement> wallEnds = GetWallEndsIfConnectedByEndAndOtherSideSelected(wall, walls, plus, sideLine);
                                AppendDimensionedElementsToList(dimensionedElements, wallEnds);
                                DoIntersectingWallsInOneSide(getWallCenterLines, ref hypotheticalVerticalLine, walls, orientation, ref intersectedFaces, dimensionedElements, ref intersectionPoints, startPoint, endPoint, plus);
                                ++side;
                            }
                        }
                    }
                }
            }
            // Orders items by their first point, so every item must have at least one point; First
            // throws InvalidOperationException on an empty one.
            List<DimensionedElement> sortedElements;
            if (sortByX)
            {
                sortedElements = dimensionedElements.OrderBy(x => x.PointAndReference.First().Point.X).ToList();
            }
            else
            {
                sortedElements = dimensionedElements.OrderBy(x => x.PointAndReference.First().Point.Y).ToList();
            }
            if (IsXAndYEqual(_startPoint, _endPoint) || (resetY && !sortByX) || (resetX && sortByX))
            {
                sortedElements = dimensionedElements.OrderBy(x => x.PointAndReference.First().Point.Z).ToList();
            }
            if (IsZEqual(_startPoint, _endPoint) && resetX && sortByX)
            {
                sortedElements = dimensionedElements.OrderBy(x => x.PointAndReference.First().Point.Y).ToList();
            }
            // In mode 4, the master wall is intersected again along the main line and its inner
            // faces are appended, leaving out the first and last as in mode 2.
            if (mode == 3 && originalMode == 4)
            {
                List<XYZ> wallIntersections = IntersectionUtils.FindIntersectionsMethod(unbound, oneOfMultipleWall, ref intersectedFaces, _uiApp);
                DimensionedElement wallDimension = new DimensionedElement(oneOfMultipleWall.Id, oneOfMultipleWall.Category.Id);
                for (int index = 0; index < wallIntersections.Count; ++index)
                    wallDimension.AddPointAndReference(wallIntersections[index], intersectedFaces[index].Reference, null);
                DimensionedElement innerDimension = new DimensionedElement(wallDimension.ElementId, wallDimension.CategoryId);
                int lastIndex = wallDimension.PointAndReference.Count - 1;
                for (int index = 0; index < wallDimension.PointAndReference.Count; ++index)
                {
                    if (index != 0 && index != lastIndex)
                    {
                        PointAndReference pointAndReference = wallDimension.PointAndReference[index];
                        innerDimension.AddPointAndReference(pointAndReference.Point, pointAndReference.ReferenceAPI, null);
                    }
                }
                if (innerDimension.PointAndReference != null && innerDimension.PointAndReference.Count != 0)
                    dimensionedElements.Add(innerDimension);
            }
            // Sorting again makes sure items appended in the mode 4 step are included in
            // sortedElements.
            if (sortByX)
            {
                sortedElements = dimensionedElements.OrderBy(x => x.PointAndReference.First().Point.X).ToList();
            }
            else
            {
                sortedElements = dimensionedElements.OrderBy(x => x.PointAndReference.First().Point.Y).ToList();
            }
            if (IsXAndYEqual(_startPoint, _endPoint) || (resetY && !sortByX) || (resetX && sortByX))
            {
                sortedElements = dimensionedElements.OrderBy(x => x.PointAndReference.First().Point.Z).ToList();
            }
            if (IsZEqual(_startPoint, _endPoint) && resetX && sortByX)
            {
                sortedElements = dimensionedElements.OrderBy(x => x.PointAndReference.First().Point.Y).ToList();
            }
            // In separated mode, dimensionedElements is rebuilt from the master wall's own hits
            // and its ends or connecting walls. sortedElements is a separate list made by ToList,
            // so Clear leaves it unchanged.
            if (separateDimensionLines)
            {
                LocationCurve wallLocation = (LocationCurve)((Element)masterWall).Location;
                Line wallLine = (Line)wallLocation.Curve;
                XYZ wallStart = CurveUtils.GetEndPoint(wallLine, 0);
                XYZ wallEnd = CurveUtils.GetEndPoint(wallLine, 1);
                wallStart = new XYZ(wallStart.X, wallStart.Y, elevation);
                wallEnd = new XYZ(wallEnd.X, wallEnd.Y, elevation);
                dimensionedElements.Clear();
                List<XYZ> intersectionsMethod = IntersectionUtils.FindIntersectionsMethod(unbound, oneOfMultipleWall, ref intersectedFaces, _uiApp);
                DimensionedElement wallDimension = new DimensionedElement(((Element)oneOfMultipleWall).Id, ((Element)oneOfMultipleWall).Category.Id);
                for (int index = 0; index < intersectionsMethod.Count; ++index)
                {
                    wallDimension.AddPointAndReference(intersectionsMethod[index], intersectedFaces[index].Reference, null);
                }
                GetWallEndsOrConnectingWallsOuterFaces(masterWall, walls, wallDimension, ref dimensionedElements, unbound, wallStart, wallEnd, masterWalls);
                DimensionedElement innerDimension = new DimensionedElement(wallDimension.ElementId, wallDimension.CategoryId);
                // Only the inner hits are kept as the wall's own dimension, which is passed next
                // to the end items so the insertion method can place them apart.
                if (wallDimension.PointAndReference != null)
                {
                    int lastIndex = wallDimension.PointAndReference.Count - 1;
                    for (int index = 0; index < wallDimension.PointAndReference.Count; ++index)
                    {
                        if (index != 0 && index != lastIndex)
                        {
                            PointAndReference pointAndReference = wallDimension.PointAndReference[index];
                            innerDimension.AddPointAndReference(pointAndReference.Point, pointAndReference.ReferenceAPI, null);
                        }
                    }
                    wallDimension = innerDimension;
                }
                InsertDimensionAsOneLineForWallElementsSeparated(sortedElements, pickedSideOrientation, orientation, masterWall, dimensionedElements, wallDimension, true);
            }
            else
                InsertDimensionAsOneLineForWallElements(sortedElements, pickedSideOrientation, orientation, masterWall, removeGridDuplicates, true);
            // The commit comes after the insertion calls so the dimensions they create are kept in
            // the document.
            transaction.Commit();
            List<DimensionedElement> result = sortedElements;
            return result;
        }
    }
}
