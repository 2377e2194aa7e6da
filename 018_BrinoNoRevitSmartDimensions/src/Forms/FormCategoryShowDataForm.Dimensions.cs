/*
 * Places Revit linear dimensions for a wall in the active view, built from a sorted list of
 * dimensioned elements. The dimensions take one of three forms: one string of references, a pair
 * of strings (wall references plus grid and wall-end references offset from them), or a numbered
 * string stacked at a multiple of the type spacing. The insert methods share form fields.
 * pickedDimensionPoint fixes where the line lies, and selectedDimension with joinGridDimensions
 * lets an existing dimension's references be merged in before that dimension is deleted. In
 * multiple-wall mode the list is only stored in masterSortedDimensionElementsList. Spacing is read
 * from a throwaway dimension's type, and the geometry helpers project points between the wall
 * location line and dimension lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions;
using BrinoNo.Geometry;
using BrinoNo.Revit.UnitUtilities;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ComboBox = System.Windows.Forms.ComboBox;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm
    {
        /// <summary>
        /// Creates two parallel dimensions for masterWall: one through the wall references on the
        /// placement line, and one through grid and wall-end references shifted off it by the type
        /// spacing. When multiple-wall mode and multipleWall are both set, nothing is created and
        /// the list is only stored. All document edits here need a transaction already opened by
        /// the caller.
        /// </summary>
        private void InsertDimensionAsOneLineForWallElementsSeparated(List<DimensionedElement> sortedDimensionElements, XYZ pickedSideOrientation, XYZ wallOrientation, Wall masterWall, List<DimensionedElement> dimensionedElements, DimensionedElement dimTheOneWall, bool multipleWall)
        {
            // The incoming side orientation is replaced by one computed from the master wall's
            // location line, so the argument's value is not what the method works with.
            pickedSideOrientation = CalculatePickedSideOrientationForMultipleWalls(GetLocationLineFromWall(masterWall));
            if (multipleWallSelectMode&& multipleWall)
            {
                //insert later by all wall elements
                masterSortedDimensionElementsList = sortedDimensionElements;
            }
            else
            {
                ReferenceArray wallRefArray = CollectWallReferencesFromReferenceList(sortedDimensionElements);
                //remove wall references
                wallRefArray = RemoveWallNotCenterLinesOutsideReferenceDuplicates(sortedDimensionElements);
                // Each of these calls builds a new array from the sorted list, so the array from
                // RemoveCenterLineReferencesDuplicates is the one used for the wall dimension
                // line.
                wallRefArray = RemoveCenterLineReferencesDuplicates(sortedDimensionElements);
                ReferenceArray gridRefArray = CollectGridReferencesFromReferenceList(sortedDimensionElements);
                // Grid elements are taken from the sorted list and their duplicates removed before
                // the wall-end elements are added.
                List<DimensionedElement> gridDimensionElementsList = CollectGridDimensionElementsFromList(sortedDimensionElements);
                gridDimensionElementsList = RemoveGridDuplicates(gridDimensionElementsList);
                // Elements returned for the wall ends or joined walls are added to the grid list,
                // so they are measured on the second, offset line together with the grids.
                var localSideWallEndss = GetWallEndsOrJoinedWallBothRef(masterWall);
                foreach (var item in localSideWallEndss)
                {
                    gridDimensionElementsList.Add(item);
                }
                // The grid reference array is rebuilt from the merged list without filtering,
                // replacing the grid-only array collected above.
                gridRefArray = CollectAllReferencesFromDimensionListNoFilter(gridDimensionElementsList);

                // The location curve is cast to Line, so this path expects a straight wall.
                LocationCurve lcWall = masterWall.Location as LocationCurve;
                Line lineWall = lcWall.Curve as Line;
                XYZ startPoint = CurveUtils.GetEndPoint(lineWall, 0);
                XYZ endPoint = CurveUtils.GetEndPoint(lineWall, 1);
                View curView = _uiApp.ActiveUIDocument.Document.ActiveView;
                Line dimLine = null;
                if (pickedDimensionPoint != null)
                {
                    dimLine = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, masterWall);
                }
                else
                {
                    // With no picked point, the midpoint of the wall location line is used, e.g.
                    // (0,0,0) to (10,0,0) gives (5,0,0). The side orientation is the wall's
                    // orientation.
                    pickedDimensionPoint = (startPoint + endPoint) / 2;
                    dimLine = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, masterWall);
                    pickedSideOrientation = masterWall.Orientation;

                }
                double dimensionLineDistance = 0;
                // A non-null dimLine is what lets the spacing lookup below run.
                if (dimLine != null)
                {
                    try
                    {
                        // A temporary dimension along the wall line is created only to reach its
                        // DimensionType, whose parameter with that built-in id gives the gap
                        // between stacked dimension lines; the temporary dimension is deleted
                        // right after. Any exception, including a missing parameter, leaves the
                        // distance at 0, in which case the grid line lands on the wall line.
                        Dimension dimTemp = _uiApp.ActiveUIDocument.Document.Create.NewDimension(curView, lineWall, wallRefArray);
                        if (dimTemp != null)
                        {
                            DimensionType type = dimTemp.DimensionType;
                            Parameter par = ParameterUtilsAc.GetParameter(type, (BuiltInParameter)(-1006446));
                            dimensionLineDistance = par.AsDouble();
                        }
                        DocumentUtils.DeleteElement(_uiApp.ActiveUIDocument.Document, dimTemp);


                    }
                    catch (Exception)
                    {
                    }

                }
                // The type value is scaled by the view scale, e.g. 0.03 becomes 3 model units of
                // offset between the two dimension lines at 1:100.
                dimensionLineDistance *= curView.Scale;
                // In selected-dimension mode an existing dimension picked by the user can be
                // merged into the new ones and then removed.
                if (selectDimension == true)
                {
                    if (selectedDimension != null)
                    {
                        if (joinGridDimensions == true)
                        {
                            // The picked dimension's references are added to the wall string,
                            // skipping any already present.
                            ReferenceArray raButton = selectedDimension.References;
                            AppendReferences(ref wallRefArray, raButton);
                        }
                    }

                    if (joinGridDimensions == true)
                    {
                        // A partner dimension one spacing away is searched for only when there are
                        // grid references and a selected dimension.
                        if (gridRefArray.Size != 0 && selectedDimension != null)
                        {
                            Autodesk.Revit.DB.Dimension dim = null;
                            // If the selected dimension measures only grids, the partner is the
                            // first dimension in the view at one spacing from the picked point,
                            // whatever it measures; otherwise the partner must lie at that
                            // distance and measure only grids.
                            if (IsOnlyGrids(selectedDimension) == true)
                            {
                                int catId = (int)BuiltInCategory.OST_Walls;
                                dim = FindDimensionDistancedFromDimensionNotGrid(selectedDimension, dimensionLineDistance, pickedDimensionPoint,catId);
                                // The side correction below is skipped in section views.
                                if (_uiApp.ActiveUIDocument.Document.ActiveView.ViewType != ViewType.Section)
                                {
                                    if (dim != null)
                                    {
                                        // Both points are where the wall midpoint projects onto
                                        // each dimension, so their difference shows on which side
                                        // the partner lies; e.g. (5,2,0) and (5,5,0) give the
                                        // direction (0,1,0).
                                        var pt1 = GetPointOnDimensionLine(masterWall, selectedDimension);
                                        var pt2 = GetPointOnDimensionLine(masterWall, dim);
                                        var vec = (pt2 - pt1).Normalize();
                                        var norm = _uiApp.ActiveUIDocument.Document.ActiveView.UpDirection;
                                        if (vec.IsAlmostEqualTo(norm))
                                        {
                                            double valX = Math.Round(vec.X);
                                            double valY = Math.Round(vec.Y);
                                            double valZ = Math.Round(vec.Z);
                                            XYZ valTodo = new XYZ(valX, valY, valZ);
                                            if (valTodo.IsAlmostEqualTo(norm))
                                            {
                                              
                                            }
                                            else
                                            {

                                            }
                                        }
                                        // When the partner does not lie toward the current side
                                        // orientation, the side information is recomputed from the
                                        // partner. The partner is placed in selectedDimension for
                                        // that call, and the original is restored afterwards.
                                        // oneOfMultipleWall is cast to Wall here, so it has to
                                        // hold a wall.
                                        if ((vec).IsAlmostEqualTo(pickedSideOrientation))
                                        {
                                            //normale
                                        }
                                        else
                                        {
                                            Wall multipleSelectedWall = (Wall)oneOfMultipleWall;
                                            Line multipleLoc = GetLocationLineFromWall(multipleSelectedWall);
                                           var sdim= selectedDimension;
                                            selectedDimension = dim;
                                            SetSideInformationBySelectedDimensionLine(multipleLoc, multipleSelectedWall);
                                            selectedDimension = sdim;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                int catId = (int)BuiltInCategory.OST_Grids;
                                dim = FindDimensionDistancedFromDimension(selectedDimension, dimensionLineDistance, pickedDimensionPoint, catId);
                                if (_uiApp.ActiveUIDocument.Document.ActiveView.ViewType != ViewType.Section)
                                {
                                    if (dim != null)
                                    {
                                        var pt1 = GetPointOnDimensionLine(masterWall, selectedDimension);
                                        var pt2 = GetPointOnDimensionLine(masterWall, dim);
                                        var vec = (pt2 - pt1).Normalize();
                                        if ((vec).IsAlmostEqualTo(pickedSideOrientation))
                                        {
                                            //normale
                                        }
                                        else
                                        {
                                            Wall multipleSelectedWall = (Wall)oneOfMultipleWall;
                                            Line multipleLoc = GetLocationLineFromWall(multipleSelectedWall);
                                            var sdim = selectedDimension;
                                            selectedDimension = dim;
                                            SetSideInformationBySelectedDimensionLine(multipleLoc, multipleSelectedWall);
                                            selectedDimension = sdim;
                                        }
                                    }
                                }
                                else
                                {
                                    var norm = _uiApp.ActiveUIDocument.Document.ActiveView.UpDirection;
                                }

                            }
                            // The partner's references are merged into the grid string and the
                            // partner is deleted, since the new grid dimension now carries its
                            // references.
                            if (dim != null)
                            {
                                AppendReferences(ref gridRefArray, dim.References);
                                DocumentUtils.DeleteElement(_uiApp.ActiveUIDocument.Document,dim);
                            }
                        }
                    }

                    // The selected dimension is deleted once its references have been merged,
                    // whether or not a partner was found.
                    if (selectedDimension != null && joinGridDimensions == true)
                    {
                        DocumentUtils.DeleteElement(_uiApp.ActiveUIDocument.Document, selectedDimension);
                    }
                }

                if (pickedDimensionPoint != null)
                {
                    dimLine = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, masterWall);
                }
                else
                {
                    pickedDimensionPoint = (startPoint + endPoint) / 2;
                    dimLine = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, masterWall);
                    pickedSideOrientation = new XYZ(0, 0, 0);

                }
                // The placement endpoints come from GetDimensionPlacemenetLine, not from dimLine.
                GetDimensionPlacemenetLine(out XYZ startPt, out XYZ endPt);
                // The grid line is shifted from the wall line by orientation times distance. For
                // example, orientation (0,1,0) and distance 3 move (0,0,0) to (0,3,0).
                var startPt2 = startPt + pickedSideOrientation*dimensionLineDistance;
                var endPt2 = endPt + pickedSideOrientation*dimensionLineDistance;
                // The wall string lies on the placement line itself, and the grid string lies on
                // its copy shifted one spacing toward the picked side.
                Line wallRefDimLine = LineUtils.NewLineBound(startPt, endPt);
                Line gridDimLine = LineUtils.NewLineBound(startPt2, endPt2);
                // Both creations share one try block. If the wall dimension throws, the grid
                // dimension is not attempted, and the exception is swallowed.
                try
                {
                    if (wallRefArray.Size != 0)
                    {
                        Dimension dimTemp = _uiApp.ActiveUIDocument.Document.Create.NewDimension(curView, wallRefDimLine, wallRefArray); SetConiniousLineStyle(dimTemp);
                    }
                    if (gridRefArray.Size != 0)
                    {
                        Dimension dimGridTemp = _uiApp.ActiveUIDocument.Document.Create.NewDimension(curView, gridDimLine, gridRefArray); SetConiniousLineStyle(dimGridTemp);
                    }
                }
                catch (Exception)
                {

                }
            }
        }


        /// <summary>
        /// Returns true when every reference of the dimension belongs to an element of the Grids
        /// category, and true as well for a dimension with no references. The first non-grid
        /// reference ends the scan with false.
        /// </summary>
        private bool IsOnlyGrids(Dimension selectedDim)
        {
            foreach (Reference r in selectedDim.References)
            {
                if (GetElementFromReference(r, selectedDim.Document).Category.Id.IntegerValue != (int)BuiltInCategory.OST_Grids)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first dimension in the active view whose line lies at
        /// distanceBetweenDimensionLines from pickedDimensionPoint, provided all its references are
        /// of categoryId. If that first match measures anything else, null is returned without
        /// checking further dimensions. Distance is taken to the point where the midpoint of
        /// oneOfMultipleWall's location line projects onto each candidate.
        /// </summary>
        private Dimension FindDimensionDistancedFromDimension(Dimension selectedDimension, double distanceBetweenDimensionLines, XYZ pickedDimensionPoint, int categoryId)
        {
            Dimension resultDimension = null;

            // The collector is limited to elements visible in the active view, and then to the
            // Dimensions category.
            FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document, _uiApp.ActiveUIDocument.Document.ActiveView.Id);
            IList<Element> elementList = collector.OfCategory(BuiltInCategory.OST_Dimensions).ToElements();

          
            foreach (Element element in elementList)
            {
                if (element is Dimension)
                {
                    Dimension elementDimension = element as Dimension;
                    Wall wd = oneOfMultipleWall as Wall;
                    var dimPoint = GetPointOnDimensionLine(wd, elementDimension);

                    // A match must be within 0.0001 of the spacing. With a spacing of 3, a point
                    // 3.00005 away matches and one 3.001 away does not.
                    if (Math.Abs(pickedDimensionPoint.DistanceTo(dimPoint) - distanceBetweenDimensionLines) < 0.0001)    // parallel?
                    {
                        resultDimension = elementDimension;

                        //if it is cursor is on grid dimension line
                        foreach (Reference r in elementDimension.References)
                        {
                            if (GetElementFromReference(r, elementDimension.Document).Category.Id.IntegerValue != categoryId)
                            {
                                return null;
                            }
                        }
                        return resultDimension;
                    }
                }
            }

            return resultDimension;
        }

        /// <summary>
        /// Runs the same distance search as FindDimensionDistancedFromDimension but returns the
        /// first dimension at the spacing distance without checking what its references measure, or
        /// null if none matches.
        /// </summary>
        private Dimension FindDimensionDistancedFromDimensionNotGrid(Dimension selectedDimension, double distanceBetweenDimensionLines, XYZ pickedDimensionPoint, int categoryId)
        {
            Dimension resultDimension = null;

            FilteredElementCollector collector = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document, _uiApp.ActiveUIDocument.Document.ActiveView.Id);
            IList<Element> elementList = collector.OfCategory(BuiltInCategory.OST_Dimensions).ToElements();


            foreach (Element element in elementList)
            {
                if (element is Dimension)
                {
                    Dimension elementDimension = element as Dimension;
                    Wall wd = oneOfMultipleWall as Wall;
                    var dimPoint = GetPointOnDimensionLine(wd, elementDimension);

                    if (Math.Abs(pickedDimensionPoint.DistanceTo(dimPoint) - distanceBetweenDimensionLines) < 0.0001)    // parallel?
                    {
                        resultDimension = elementDimension;
                        return resultDimension;
                    }
                }
            }

            return resultDimension;
        }

        /// <summary>
        /// Projects the midpoint of the wall's location line onto the dimension's line and returns
        /// that point. It returns null when dim is null, its curve is cyclic, or the projection
        /// gives no result. E.g. a wall from (0,0,0) to (10,0,0) and a dimension running along y =
        /// 3 give (5,3,0).
        /// </summary>
        private XYZ GetPointOnDimensionLine(Wall masterWall, Dimension dim)
        {
            Line lineWall = GetLocationLineFromWall(masterWall);
            XYZ firstOnLine = null;
            if (dim != null)
            {
                if (dim.Curve.IsCyclic == false)
                {
                    Line dimline = dim.Curve as Line;
                    var lstart1 = CurveUtils.GetEndPoint(lineWall, 0);
                    var lstpt = (CurveUtils.GetEndPoint(lineWall, 0) + CurveUtils.GetEndPoint(lineWall, 1)) / 2;
                    IntersectionResult onLine = dimline.Project(lstpt);
                    if (onLine != null)
                    {
                        firstOnLine = onLine.XYZPoint;
                    }
                }
            }
            return firstOnLine;
        }

        /// <summary>
        /// Returns a bound copy of the wall location line shifted sideways so it passes through the
        /// picked point. The offset is the vector from the picked point's foot on the wall line to
        /// the point itself. E.g. a wall from (0,0,0) to (10,0,0) picked at (4,2,0) has its foot at
        /// (4,0,0), direction (0,1,0) and distance 2, giving (0,2,0)-(10,2,0).
        /// </summary>
        private Line GetLinePerpedicularToWallCenterLine(XYZ pickedDimensionPoint, Wall masterWall)
        {
            bool underestimated = false;
            Line lineWall = GetLocationLineFromWall(masterWall);//assured that is line
            XYZ normOrientation = null;
            var wallOrientation = masterWall.Orientation;
            // Project gives the closest point on the wall line to the picked point, which is the
            // foot used for the offset.
            IntersectionResult onLine = lineWall.Project(pickedDimensionPoint);
            XYZ firstOnLine = null;
            double underestimationDistance = 0;
            if (onLine != null)
            {
                firstOnLine = onLine.XYZPoint;
            }
            if (firstOnLine != null)
            {
                normOrientation = (pickedDimensionPoint - firstOnLine).Normalize();
                underestimationDistance = firstOnLine.DistanceTo(pickedDimensionPoint);

            }
            var sp = CurveUtils.GetEndPoint(lineWall, 0);
            var ep = CurveUtils.GetEndPoint(lineWall, 1);

            XYZ startPt = null;
            XYZ endPt = null;
            // Both wall endpoints move by the same offset, so the result keeps the wall's length
            // and direction.
            startPt = sp + normOrientation * underestimationDistance;
            endPt = ep + normOrientation * underestimationDistance;
            Line dimLine = LineUtils.NewLineBound(startPt, endPt);
            return dimLine;
        }
        /// <summary>
        /// Applies the same offset as the bound version, but returns an unbound line through the
        /// shifted start point along the wall direction, so it has no end points.
        /// </summary>
        private Line GetLinePerpedicularToWallCenterLineUnbound(XYZ pickedDimensionPoint, Wall masterWall)
        {
            bool underestimated = false;
            Line lineWall = GetLocationLineFromWall(masterWall);//assured that is line
            XYZ normOrientation = null;
            var wallOrientation = masterWall.Orientation;
            IntersectionResult onLine = lineWall.Project(pickedDimensionPoint);
            XYZ firstOnLine = null;
            double underestimationDistance = 0;
            if (onLine != null)
            {
                firstOnLine = onLine.XYZPoint;
            }
            if (firstOnLine != null)
            {
                normOrientation = (pickedDimensionPoint - firstOnLine).Normalize();
                underestimationDistance = firstOnLine.DistanceTo(pickedDimensionPoint);

            }
            var sp = CurveUtils.GetEndPoint(lineWall, 0);
            var ep = CurveUtils.GetEndPoint(lineWall, 1);

            XYZ startPt = null;
            XYZ endPt = null;
            startPt = sp + normOrientation * underestimationDistance;
            endPt = ep + normOrientation * underestimationDistance;
            XYZ dimDirection = (endPt - startPt).Normalize();
            Line dimLine = LineUtils.NewLineUnbound(startPt, dimDirection);
            return dimLine;
        }

        /// <summary>
        /// The result is null when the location curve is not a straight Line; the callers here use
        /// it as a line without checking.
        /// </summary>
        private Line GetLocationLineFromWall(Wall masterWall)
        {
            LocationCurve lc = masterWall.Location as LocationCurve;
            Line lineWall = lc.Curve as Line;
            return lineWall;
        }

        /// <summary>
        /// Creates a single dimension for masterWall on the wall line shifted through the picked
        /// point, from the sorted elements' references with duplicates removed. In multiple-wall
        /// mode only the list is stored for later.
        /// </summary>
        private void InsertDimensionAsOneLineForWallElements(List<DimensionedElement> sortedDimensionElements, XYZ pickedSideOrientation, XYZ wallOrientation, Wall masterWall, bool removeGridDuplicates, bool multipleWall)
        {
            if (multipleWallSelectMode && multipleWall)
            {
                //insert later by all wall elements
                masterSortedDimensionElementsList = sortedDimensionElements;
            }
            else
            {
                ReferenceArray refArray = new ReferenceArray();

                // Each of the following calls builds a new array from the sorted list, and the one
                // from RemoveCenterLineReferencesDuplicates is what the dimension uses.
                refArray = CollectAllReferencesFromDimensionListNoFilter(sortedDimensionElements);

                if (removeGridDuplicates)
                {
                    refArray = RemoveGridAndWallCenterReferenceDuplicates(sortedDimensionElements);
                }
                //remove wall references
                refArray = RemoveWallNotCenterLinesOutsideReferenceDuplicates(sortedDimensionElements);
                refArray = RemoveCenterLineReferencesDuplicates(sortedDimensionElements);
                LocationCurve lcWall = masterWall.Location as LocationCurve;
                Line lineWall = lcWall.Curve as Line;
                XYZ startPoint = CurveUtils.GetEndPoint(lineWall, 0);
                XYZ endPoint = CurveUtils.GetEndPoint(lineWall, 1);
                View curView = _uiApp.ActiveUIDocument.Document.ActiveView;
                WallType wallType = masterWall.WallType;
                Parameter parameterWidth = ParameterUtilsAc.GetParameter(wallType, BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
                double wallThickness = parameterWidth.AsDouble();
                Line dimLine = null;
                if (selectDimension == true)
                {
                    // The selected dimension's references are merged in, and that dimension is
                    // deleted before the new one is placed.
                    if (selectedDimension != null && joinGridDimensions == true)
                    {
                        ReferenceArray raButton = selectedDimension.References;
                        AppendReferences(ref refArray, raButton);
                        DocumentUtils.DeleteElement(_uiApp.ActiveUIDocument.Document, selectedDimension);
                    }
                }
                // When no point was picked, the wall midpoint is written into the
                // pickedDimensionPoint field, so later calls see it as picked.
                if (pickedDimensionPoint != null)
                {
                    dimLine = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, masterWall);
                }
                else
                {
                    pickedDimensionPoint = (startPoint + endPoint) / 2;
                    dimLine = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, masterWall);
                    pickedSideOrientation = new XYZ(0, 0, 0);

                }
                double dimensionLineDistance = 0;
                if (dimLine != null)
                {
                    try
                    {
                        // The temporary dimension exists only to read the type spacing, in the
                        // same way as in the two-line method, and it is deleted at once.
                        Dimension dimTemp = _uiApp.ActiveUIDocument.Document.Create.NewDimension(curView, lineWall, refArray);
                        if (dimTemp != null)
                        {
                            DimensionType type = dimTemp.DimensionType;
                            Parameter par = ParameterUtilsAc.GetParameter(type, (BuiltInParameter)(-1006446));
                            dimensionLineDistance = par.AsDouble();
                        }
                        DocumentUtils.DeleteElement(_uiApp.ActiveUIDocument.Document, dimTemp);


                    }
                    catch (Exception)
                    {
                    }
                }
                dimensionLineDistance *= 100;
                // The dimension follows dimLine. E.g. a wall from (0,0,0) to (10,0,0) picked at
                // (5,2,0) gives a dimension line from (0,2,0) to (10,2,0).
                XYZ startPt = CurveUtils.GetEndPoint(dimLine, 0);
                XYZ endPt = CurveUtils.GetEndPoint(dimLine, 1);
                Line dimensionLocationTemp = LineUtils.NewLineBound(startPt, endPt);
                try
                {
                    Dimension dimTemp = _uiApp.ActiveUIDocument.Document.Create.NewDimension(curView, dimensionLocationTemp, refArray); SetConiniousLineStyle(dimTemp);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Creates one dimension whose line is offset from the placement line by dimLineNr times
        /// the scaled type spacing toward the picked side, so calls with rising dimLineNr stack
        /// parallel strings. The sorted list is only stored when multiple-wall mode and
        /// multipleWall are both set.
        /// </summary>
        private void InsertDimensionAsOneLineForWallElementsXML(List<DimensionedElement> sortedDimensionElements, XYZ pickedSideOrientation, XYZ wallOrientation, Wall masterWall, bool removeGridDuplicates, bool multipleWall, int dimLineNr)
        {
            if (multipleWallSelectMode && multipleWall)
            {
                //insert later by all wall elements
                masterSortedDimensionElementsList = sortedDimensionElements;
            }
            else
            {
                ReferenceArray refArray = new ReferenceArray();

                refArray = CollectAllReferencesFromDimensionListNoFilter(sortedDimensionElements);

                if (removeGridDuplicates)
                {
                    refArray = RemoveGridAndWallCenterReferenceDuplicates(sortedDimensionElements);
                }
                //remove wall references
                refArray = RemoveWallNotCenterLinesOutsideReferenceDuplicates(sortedDimensionElements);
                refArray = RemoveCenterLineReferencesDuplicates(sortedDimensionElements);
                // The selected dimension is merged and deleted before the temporary dimension
                // reads the spacing, so that reading uses the merged references.
                if (selectDimension == true)
                {
                    if (selectedDimension != null && joinGridDimensions == true)
                    {
                        ReferenceArray raButton = selectedDimension.References;
                        AppendReferences(ref refArray, raButton);
                        DocumentUtils.DeleteElement(_uiApp.ActiveUIDocument.Document, selectedDimension);
                    }
                }
                LocationCurve lcWall = masterWall.Location as LocationCurve;
                Line lineWall = lcWall.Curve as Line;
                XYZ startPoint = CurveUtils.GetEndPoint(lineWall, 0);
                XYZ endPoint = CurveUtils.GetEndPoint(lineWall, 1);
                View curView = _uiApp.ActiveUIDocument.Document.ActiveView;
                WallType wallType = masterWall.WallType;
                Parameter parameterWidth = ParameterUtilsAc.GetParameter(wallType, BuiltInParameter.WALL_ATTR_WIDTH_PARAM);
                double wallThickness = parameterWidth.AsDouble();
                Line dimLine = null;
                if (pickedDimensionPoint != null)
                {
                    dimLine = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, masterWall);
                }
                else
                {
                    pickedDimensionPoint = (startPoint + endPoint) / 2;
                    dimLine = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, masterWall);
                    // Without a picked point the side is the wall's own orientation, and the
                    // midpoint stays in the field for later calls.
                    pickedSideOrientation = masterWall.Orientation;

                }
                double dimensionLineDistance = 0;
                if (dimLine != null)
                {
                    try
                    {
                        Dimension dimTemp = _uiApp.ActiveUIDocument.Document.Create.NewDimension(curView, lineWall, refArray);
                        if (dimTemp != null)
                        {
                            DimensionType type = dimTemp.DimensionType;
                            Parameter par = ParameterUtilsAc.GetParameter(type, (BuiltInParameter)(-1006446));
                            dimensionLineDistance = par.AsDouble();
                        }
                        DocumentUtils.DeleteElement(_uiApp.ActiveUIDocument.Document, dimTemp);
                    }
                    catch (Exception)
                    {
                    }
                }
                XYZ upDirection = curView.UpDirection;
                // In views whose up direction is vertical, the side is forced to (0,0,-1), so the
                // numbered lines stack downward.
                if (upDirection.IsAlmostEqualTo(new XYZ(0, 0, 1)) || upDirection.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                {
                    pickedSideOrientation = new XYZ(0, 0, -1);
                }
                dimensionLineDistance *= curView.Scale;
                GetDimensionPlacemenetLine(out XYZ startPt, out XYZ endPt);
                // The offset is orientation times line number times spacing. Orientation (0,0,-1),
                // dimLineNr 2 and a scaled spacing of 3 move the line by (0,0,-6), while dimLineNr
                // 0 leaves it on the placement line.
                startPt += pickedSideOrientation * dimLineNr * dimensionLineDistance;
                endPt += pickedSideOrientation * dimLineNr * dimensionLineDistance;
                Line dimensionLocation = LineUtils.NewLineBound(startPt, endPt);
                try
                {
                    Dimension dimTemp = _uiApp.ActiveUIDocument.Document.Create.NewDimension(curView, dimensionLocation, refArray); SetConiniousLineStyle(dimTemp);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Sets the LINE_PEN parameter of the dimension's type to 1. The change is made on the
        /// type, so it applies to every dimension sharing that type. A null dimension, type or
        /// parameter is passed over, and like the other edits the call needs an open transaction.
        /// </summary>
        public static void SetConiniousLineStyle(Dimension dimension)
        {
            if (dimension != null)
            {
                DimensionType dType = dimension.DimensionType;
                if (dType != null)
                {
                    var dimLogicalLineParameter = ParameterUtilsAc.GetParameter(dType, BuiltInParameter.LINE_PEN);
                    if (dimLogicalLineParameter != null)
                    {
                        dimLogicalLineParameter.Set(1);
                    }
                }
            }
        }

        /// <summary>
        /// Appends to masterRa each reference of dimRa that does not Equal one present in masterRa
        /// before the call. The comparison list is a snapshot, so two equal references within dimRa
        /// are both appended; masterRa is changed in place.
        /// </summary>
        private void AppendReferences(ref ReferenceArray masterRa, ReferenceArray dimRa)
        {
            List<Reference> tempL = new List<Reference>();
            foreach (Reference r in masterRa)
            {
                tempL.Add(r);
            }

            foreach (Reference r in dimRa)
            {
                if (!tempL.Any(x => x.Equals(r)))
                {
                    masterRa.Append(r);
                }
            }
        }
        /// <summary>
        /// Collects the reference planes among the elements that deleting the instance's host would
        /// remove. The delete runs in a transaction that is rolled back, which restores the host so
        /// the returned ids can be looked up again. Because it starts its own transaction, it has
        /// to run while no other transaction is open on the document.
        /// </summary>
        private void getFamilyInstaneReferencePlanes(FamilyInstance fi)
        {
            
            Document doc = _uiApp.ActiveUIDocument.Document;
            Transaction t = new Transaction(doc);
            t.Start("name");
            var elementIds = DocumentUtils.DeleteElement(doc, fi.Host);
            t.RollBack();
            var hostLines = new List<Autodesk.Revit.DB.Element>(elementIds.Select(id => CollectorUtils.GetElement(doc, id)));
            List<ReferencePlane> referencePlanes = new List<ReferencePlane>();
            foreach (var line in hostLines)
            {
                if (line is ReferencePlane)
                {
                    referencePlanes.Add(line as ReferencePlane);
                }
            }
        }   
    }
}
