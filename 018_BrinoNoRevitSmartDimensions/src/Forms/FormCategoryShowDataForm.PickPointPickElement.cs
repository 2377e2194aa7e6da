/*
 * Creates dimensions between elements crossed by a measuring line that runs from a picked start
 * point to a picked reference element, all inside one Revit transaction. The method turns the
 * reference element (oneOfMultipleWall) into a line and projects _startPoint onto it to get
 * _endPoint. It then builds an outline box between the two points, collects elements that pass the
 * category filter, fall inside the box and are visible in the active view, and turns each one's
 * crossings with the measuring line into DimensionedElement records. The records are sorted by X,
 * Y or Z and passed to one of two insertion helpers. Shared form fields carry the state:
 * _startPoint, oneOfMultipleWall and globalSelectedPoint must be set before the call, and the
 * method itself writes _endPoint, the modified points, dimensionModes and the view direction
 * fields.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrinoNo;
using BrinoNo.Revit.SmartDimensions.Core;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.StorageClasses;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions;
using BrinoNo.Geometry;
using BrinoNo.Utilities;
using Ac.Gui;
using Ac.Mui;
using Ac.Revit.Menu;
using Sp.Agent;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : Form
    {
        /// <summary>
        /// catFilter limits which categories are collected, dimInfo maps a category id to its
        /// DimensionCreationMode and is also kept in dimensionModes for the helpers, and getGrids
        /// adds grids crossed by the measuring line. Every step runs inside one try block, so any
        /// exception rolls back the whole transaction and the method returns without rethrowing.
        /// </summary>
        public void pickPointPickElement(LogicalOrFilter catFilter, Dictionary<ElementId, DimensionCreationMode> dimInfo, Boolean getGrids)
        {
            // The transaction is created and started before the try block so the catch can roll it
            // back. It is committed only after the dimensions are inserted, so all of them form
            // one undo step.
            Transaction transaction = new Transaction(_uiApp.ActiveUIDocument.Document, "Insert Dimension");
            transaction.Start();
            try
            {
                Document doc = _uiApp.ActiveUIDocument.Document;

                // ComputeReferences must be true because dimensions need the Reference of each
                // face or line found in the geometry. IncludeNonVisibleObjects is false, so hidden
                // geometry gives no crossings.
                Options options = _uiApp.Application.Create.NewGeometryOptions();
                options.IncludeNonVisibleObjects = false;
                options.ComputeReferences = true;
                var detLvl = ViewDetailLevel.Undefined;
                // When active-view geometry is requested, plan views always read geometry through
                // the active view. Other view types use a bare Fine detail level only when the
                // view itself is Fine, and otherwise read through the active view. Without the
                // option, geometry is always read at Fine detail.
                if (useActiveViewGeometry)
                {
                    Parameter param = ParameterUtilsAc.GetParameter(_uiApp.ActiveUIDocument.Document.ActiveView, BuiltInParameter.VIEW_DETAIL_LEVEL);
                    if (param != null)
                    {
                        // The view's detail-level parameter is an integer that is cast to
                        // ViewDetailLevel. If the parameter is missing, detLvl stays Undefined, so
                        // a non-plan view takes the branch that reads through the active view.
                        detLvl = (ViewDetailLevel)param.AsInteger();
                    }
                    if (!IsPlanView(_uiApp.ActiveUIDocument.Document.ActiveView.ViewType))
                    {
                        if (detLvl == ViewDetailLevel.Fine)
                        {
                            options.DetailLevel = detLvl;
                        }
                        else
                        {
                            options.View = _uiApp.ActiveUIDocument.Document.ActiveView;
                        }
                    }
                    else
                    {
                        options.View = _uiApp.ActiveUIDocument.Document.ActiveView;
                    }
                }
                else
                {
                    options.DetailLevel = ViewDetailLevel.Fine;
                }
                dimensionModes = dimInfo;
                Boolean correctedByStartX = false;
                // correctedByStartX copies the checkbox state. Later, when it is false and the
                // view is not a section, each element's measuring line is rebuilt by
                // CreateNewLineResetNeededCoordinate. The same checkbox is also read directly in
                // many later height adjustments.
                if (checkBoxKilnoti.Checked)
                {
                    correctedByStartX = true;
                }
                else
                {
                    correctedByStartX = false;
                }
                bool sectionView = false;
                // up is a Z offset that is added to both modified points when sectionView is set.
                // It is also passed to getOulinePoints together with sectionView.
                double up = 8;
                // _endPoint is cleared so a value from an earlier pick cannot be reused. If the
                // projection below yields nothing, it stays null, and the later steps that read it
                // are still inside the try block whose catch rolls back.
                _endPoint = null;
                bool rebar = false;
                // GenLevel is the level associated with the view. When the view has none, the
                // level of the picked element is used instead. curLevel must end up non-null for
                // the plan-view Z reset below.
                Level curLevel = _uiApp.ActiveUIDocument.Document.ActiveView.GenLevel;
                ViewType viewType = _uiApp.ActiveUIDocument.Document.ActiveView.ViewType;
                if (curLevel == null)
                {
                    ElementInfoCS ei = new ElementInfoCS(oneOfMultipleWall);
                    curLevel = LevelUtils.GetLevel(oneOfMultipleWall);
                }

                // In a section with the checkbox on, the level is taken from the start point
                // through GetLevelFromStartPoint. This replaces both the view level and the
                // element fallback.
                if (viewType == ViewType.Section && checkBoxKilnoti.Checked)
                {
                    curLevel = GetLevelFromStartPoint(_startPoint, _uiApp);
                }

                if (IsPlanView(viewType))
                {
                    // In plan views the start point is dropped onto the level plane. For example,
                    // a pick at (10, 5, 3) with a level at ProjectElevation 12 becomes (10, 5,
                    // 12).
                    _startPoint = new XYZ(_startPoint.X, _startPoint.Y, curLevel.ProjectElevation);
                }
                ElementId viewId = _uiApp.ActiveUIDocument.Document.ActiveView.Id;
                // The active view's view, up and right directions are stored in form fields so the
                // other members of this form can read them.
                vd = _uiApp.ActiveUIDocument.Document.ActiveView.ViewDirection;
                upD = _uiApp.ActiveUIDocument.Document.ActiveView.UpDirection;
                rd = _uiApp.ActiveUIDocument.Document.ActiveView.RightDirection;
                Boolean X = false;
                Boolean Y = false;
                Boolean Z = false;
                // ResetXorYorZ sets the three axis flags by reference. They are read only by the
                // sorting rules at the end of the method.
                ResetXorYorZ(ref X, ref Y, ref Z);

                // wallLine is the line the start point is projected onto. It comes from the grid
                // curve, an artificial line for a level, the reference plane's two ends, a rebar
                // centre line, or otherwise the element's location curve. Each source is cast with
                // as Line, so a curved source leaves null here.
                Line wallLine = null;
                if (oneOfMultipleWall is Rebar)
                {
                    rebar = true;
                }
                if (oneOfMultipleWall is Grid)
                {
                    Grid grid = oneOfMultipleWall as Grid;
                    wallLine = (grid as Grid).Curve as Line;
                }
                else if (oneOfMultipleWall is Level)
                {
                    Level grid = oneOfMultipleWall as Level;
                    // A level has no curve, so a 2000-unit line along the X axis is built at the
                    // level's elevation. Projecting onto its unbounded extension keeps the start X
                    // and moves to Y 0 and the level Z. For example, start (3, 7, 2) and elevation
                    // 10 give (3, 0, 10).
                    wallLine = LineUtils.NewLineBound(new XYZ(-1000, 0, grid.ProjectElevation), new XYZ(1000, 0, grid.ProjectElevation));
                }
                else if (oneOfMultipleWall is ReferencePlane)
                {
                    ReferencePlane grid = oneOfMultipleWall as ReferencePlane;
                    wallLine = LineUtils.NewLineBound(grid.BubbleEnd, grid.FreeEnd);
                }
                else if (oneOfMultipleWall is Rebar)
                {
                    Rebar _rebar = (oneOfMultipleWall as Rebar);
                    // The first centre line of the bar set is the default. When
                    // globalSelectedPoint is set and GetRebarLine finds a line for it, that line
                    // replaces the default, so the pick location chooses which bar line is used.
                    wallLine = RebarUtils.GetRebarCenterLines(_rebar)[0] as Line;
                    rebar = true;

                    if (globalSelectedPoint != null)
                    {
                        Line line = GetRebarLine(_rebar, globalSelectedPoint);
                        if (line != null)
                        {
                            wallLine = line;
                        }
                    }
                }
                else
                {
                    LocationCurve L = oneOfMultipleWall.Location as LocationCurve;
                    wallLine = L.Curve as Line;
                }
                // direction is the unit vector from the line's first end to its second end. It is
                // needed to build the unbounded copy of the line.
                XYZ direction = (wallLine.GetEndPoint(1) - wallLine.GetEndPoint(0)).Normalize();
                Line lineUnbounded = null;
                // The unbounded line lets the projection find the perpendicular foot even beyond
                // the element's ends. If it cannot be built, the catch leaves it null and the
                // bounded line is projected instead, which returns the nearest point on the finite
                // line.
                try
                {
                    lineUnbounded = LineUtils.NewLineUnbound(wallLine.GetEndPoint(0), direction);
                }
                catch (Exception ex)
                {
                }
                IntersectionResult intersectionResult = null;
                if (lineUnbounded != null)
                {
                    intersectionResult = lineUnbounded.Project(_startPoint);
                }
                else
                {
                    intersectionResult = wallLine.Project(_startPoint);
                }


                if (intersectionResult != null)
                {
                    _endPoint = intersectionResult.XYZPoint;

                    // The raw projected point is passed through FixEndPointInSectionView together
                    // with the start point. The adjusted point replaces _endPoint.
                    _endPoint = FixEndPointInSectionView(_startPoint, _endPoint);

                    if (oneOfMultipleWall is Grid)
                    {
                        // For grids only the X and Y of the projection are kept, and Z is taken
                        // from the start point. This replaces the result of
                        // FixEndPointInSectionView.
                        _endPoint = new XYZ(intersectionResult.XYZPoint.X, intersectionResult.XYZPoint.Y, _startPoint.Z);

                        wallLine = (oneOfMultipleWall as Grid).Curve as Line;
                    }
                }

                ProjectGoodPoint(wallLine);

                if (IsPlanView(viewType))
                {
                    // In plan views the end point is flattened to the start Z so the segment
                    // between the picks lies in one horizontal plane.
                    _endPoint = new XYZ(_endPoint.X, _endPoint.Y, _startPoint.Z);
                }


                // SetSortByX runs once both points are final. It sets the sortByX field that picks
                // the sort axis at the end of the method.
                SetSortByX();
                if (sectionView)
                {
                    // The modified points are copies of the picks that later steps can move and
                    // extend without changing _startPoint and _endPoint. Here both are raised by
                    // up when sectionView is set.
                    _modifiedStartPoint = new XYZ(_startPoint.X, _startPoint.Y, _startPoint.Z + up);
                    _modifiedEndPoint = new XYZ(_endPoint.X, _endPoint.Y, _endPoint.Z + up);
                }
                else
                {
                    if (!rebar)
                    {
                        _modifiedStartPoint = new XYZ(_startPoint.X, _startPoint.Y, _startPoint.Z);
                        _modifiedEndPoint = new XYZ(_endPoint.X, _endPoint.Y, _endPoint.Z);
                    }
                    else
                    {
                        // For rebar the start copy takes the end point's Z, so the measuring
                        // segment sits at the height of the bar line it was projected onto.
                        _modifiedStartPoint = new XYZ(_startPoint.X, _startPoint.Y, _endPoint.Z);
                        _modifiedEndPoint = new XYZ(_endPoint.X, _endPoint.Y, _endPoint.Z);
                    }
                }

                XYZ min = null;
                XYZ max = null;
                if (!rebar)
                {
                    // min and max are filled by reference and become the corners of the search
                    // box. The non-rebar variant works from the unmodified picks, the current
                    // level and the section offset.
                    getOulinePoints(_startPoint, _endPoint, ref min, ref max, curLevel, sectionView, up);
                }
                else
                {
                    // For rebar, curLevel is replaced by the bar's own level. The level checks
                    // inside the loop then compare against that level.
                    curLevel = LevelUtils.GetLevel(oneOfMultipleWall);
                    getOulinePointsRebar(_modifiedStartPoint, _modifiedEndPoint, ref min, ref max, wallLine, curLevel);
                }
                // The outline drives a BoundingBoxIntersectsFilter. Outside rebar and section
                // views, the filter gets a 0.1 tolerance in Revit internal units.
                Outline outLine = new Outline(min, max);
                Line outLine1 = LineUtils.NewLineBound(min, max);

                BoundingBoxIntersectsFilter bboxfilter = new BoundingBoxIntersectsFilter(outLine);
                if (!rebar && viewType != ViewType.Section)
                {
                    bboxfilter.Tolerance = (0.1);
                }
                // Both the category filter and the box filter must pass, so the collector returns
                // only elements of the requested categories whose bounding boxes meet the outline.
                LogicalAndFilter fi = new LogicalAndFilter(catFilter, bboxfilter);

                FilteredElementCollector col = new FilteredElementCollector(_uiApp.ActiveUIDocument.Document);
                List<Element> wallsIntersectedWithOutline = col.WherePasses(fi).ToElements().ToList();
                // The list is narrowed to elements visible in the active view. Elements with a
                // location curve that is not a straight Line are then dropped, while elements
                // without a location curve are kept.
                wallsIntersectedWithOutline = IsElementVisibleInView(_uiApp.ActiveUIDocument.Document, _uiApp.ActiveUIDocument.Document.ActiveView, wallsIntersectedWithOutline);
                wallsIntersectedWithOutline.RemoveAll(x => LocationUtils.GetLocationCurveCurve(x) != null && !(LocationUtils.GetLocationCurveCurve(x) is Line));
                ReferenceArray ra = new ReferenceArray();

                XYZ v12 = (_modifiedEndPoint - _modifiedStartPoint).Normalize();
                XYZ v12Up = v12 * 100;
                // The modified end is pushed 100 units further along the start-to-end direction,
                // so the measuring line also crosses elements just beyond the projected point. For
                // example, start (0, 0, 0) and end (10, 0, 0) give a new end of (110, 0, 0). The
                // field itself is changed, so every later rebuild of the line uses the extended
                // end.
                XYZ _modifiedEndPoint1 = _modifiedEndPoint + ((_modifiedEndPoint - _modifiedStartPoint).Normalize() * 100);
                _modifiedEndPoint = _modifiedEndPoint1;
                // lineReal is the measuring line crossed with each element. The loop rebuilds it
                // at different heights, and a rebuilt value carries into the next element unless
                // another rule replaces it.
                Line lineReal = LineUtils.NewLineBound(_modifiedStartPoint, _modifiedEndPoint);
                List<Face> floorFaces = new List<Face>();

                List<DimensionedElement> listOfDimensionedRefAPI = new List<DimensionedElement>();

                if (getGrids)
                {
                    // When grids are requested, the grids crossed by lineReal are added first,
                    // before any element records.
                    getGridsInLine(lineReal, ref listOfDimensionedRefAPI);
                }

                foreach (Element wall in wallsIntersectedWithOutline)
                {
                    if (wall == null)
                    {
                        continue;
                    }
                    // View-specific elements (owner view id not -1) that belong to a different
                    // view are skipped. Model elements have owner view -1 and pass this check.
                    if (wall.OwnerViewId.IntegerValue != -1 && wall.OwnerViewId != viewId)
                    {
                        continue;
                    }

                    if (!Hellper.IsWallValid(wall))
                    {
                        continue;
                    }

                    // With the checkbox on, a curve-based element moves lineReal to the Z that
                    // FindApropriateHeight finds on the element's line, keeping the modified X and
                    // Y.
                    if (wall.Location is LocationCurve)
                    {
                        LocationCurve lc = wall.Location as LocationCurve;
                        Line line = lc.Curve as Line;
                        XYZ pp = line.GetEndPoint(0);

                        pp = FindApropriateHeight(line, lineReal);

                        if (checkBoxKilnoti.Checked)
                        {
                            lineReal = LineUtils.NewLineBound(new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, pp.Z),
                            new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, pp.Z));
                        }
                    }
                    else if (wall.Location is LocationPoint)
                    {
                        LocationPoint locationPoint = wall.Location as LocationPoint;
                        XYZ msl = locationPoint.Point;
                        if (checkBoxKilnoti.Checked)
                        {
                            // The height change is skipped when start and end share X and Y,
                            // because both ends of a line built at one Z would then coincide.
                            if (!IsXAndYEqual(_startPoint, _endPoint))
                            {
                                lineReal = LineUtils.NewLineBound(new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, locationPoint.Point.Z), new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, locationPoint.Point.Z));
                            }
                        }
                    }
                    else if (wall is Rebar)
                    {
                        Curve linerebar = RebarUtils.GetRebarCenterLines(wall as Rebar)[0];
                        Line lineHost = (linerebar as Line);
                        XYZ pp = lineHost.GetEndPoint(0);
                    }
                    else if (wall is Floor)
                    {
                        // With the checkbox on, a floor's measuring height is its level's
                        // elevation plus the height-above-level value. For example, a level at 10
                        // with an offset of 0.5 puts lineReal at Z 10.5. Failures while reading
                        // these values are swallowed, and lineReal is left as it was.
                        if (checkBoxKilnoti.Checked)
                        {
                            var floor = wall as Floor;
                            Parameter param = ParameterUtilsAc.GetParameter(floor, BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
                            if (param != null)
                            {
                                try
                                {
                                    double val = param.AsDouble();
                                    double froundHeight = LevelUtils.Level(floor).ProjectElevation + val;

                                    lineReal = LineUtils.NewLineBound(new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, froundHeight),
                                                                   new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, froundHeight));
                                }
                                catch (Exception ex12) { }
                            }
                        }
                    }
                    // floorFaces is emptied before each element. FindIntersectionsMethod refills
                    // it through its out parameter.
                    floorFaces.Clear();

                    // When the checkbox is off and the view is not a section, lineReal is rebuilt
                    // from the modified points and the start point by
                    // CreateNewLineResetNeededCoordinate. This undoes any height chosen for a
                    // previous element.
                    if(!correctedByStartX)
                    {
                        if(curLevel!=null)
                        {
                            if (viewType != ViewType.Section)
                            {
                                lineReal = CreateNewLineResetNeededCoordinate(_modifiedStartPoint, _modifiedEndPoint, _startPoint);
                            }
                        }
                        else
                        {
                            if (viewType != ViewType.Section)
                            {
                                lineReal = CreateNewLineResetNeededCoordinate(_modifiedStartPoint, _modifiedEndPoint, _startPoint);
                            }
                        }
                    }

                    // Elements of category id -2001320 are treated as family instances. With the
                    // checkbox on and the element not in a truss, the height starts at the first
                    // end of the location curve. When the sill parameter reads integer 3, the
                    // height becomes FindApropriateHeight's Z plus the head-height value.
                    if (wall.Category.Id.IntegerValue == -2001320)
                    {
                        if (checkBoxKilnoti.Checked)
                        {
                            if (!IsInTruss(wall))
                            {
                                Parameter param = ParameterUtilsAc.GetParameter(wall, BuiltInParameter.INSTANCE_HEAD_HEIGHT_PARAM);
                                Parameter param1 = ParameterUtilsAc.GetParameter(wall, BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM);
                                LocationCurve locationCurve = (wall.Location as LocationCurve);
                                Line line = locationCurve.Curve as Line;
                                XYZ finalPoint = line.GetEndPoint(0);

                                if (param != null)
                                {
                                    if(param1 != null)
                                    {
                                        if(param1.AsInteger() == 3)
                                        {
                                            double ff = param.AsDouble();
                                            finalPoint = FindApropriateHeight(line, lineReal);
                                            finalPoint = new XYZ(finalPoint.X, finalPoint.Y, finalPoint.Z + ff);
                                        }
                                    }
                                }

                                lineReal = LineUtils.NewLineBound(new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, finalPoint.Z),
                                                      new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, finalPoint.Z));
                            }
                        }

                        // Elements of this category that sit on a level other than curLevel are
                        // skipped.
                        if (curLevel != null && LevelUtils.Level(wall) != null)
                        {
                            if (LevelUtils.Level(wall) != curLevel)
                            {
                                continue;
                            }
                        }

                        // An element whose host is not curLevel is skipped. The exception is a
                        // section with the checkbox on, where the element is kept when lineReal's
                        // origin Z lies within the outline's Z range.
                        if (curLevel != null && ((FamilyInstance)wall).Host != null)
                        {
                            if (((FamilyInstance)wall).Host.Id != curLevel.Id)
                            {
                                if (viewType == ViewType.Section && checkBoxKilnoti.Checked && DoubleUtilities.IsBetween(lineReal.Origin.Z, outLine.MinimumPoint.Z, outLine.MaximumPoint.Z))
                                {

                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }

                    else if (wall.Category.Id.IntegerValue == -2000011)
                    {
                        // For category id -2000011 with the checkbox on, the height is the Z found
                        // on the element line plus the top-offset value. For example, Z 10 with
                        // offset -3 gives 7. With curLevel at 8, 7 is below it, so the line goes
                        // back to the start Z. When curLevel is null, lineReal is not changed.
                        if (checkBoxKilnoti.Checked)
                        {
                            Parameter param = ParameterUtilsAc.GetParameter(wall, BuiltInParameter.WALL_TOP_OFFSET);
                            if (param != null)
                            {
                                try
                                {
                                    double val = param.AsDouble();
                                    Line line = LocationUtils.GetLocationCurveCurve(wall) as Line;
                                    XYZ endPoint = line.GetEndPoint(0);

                                    endPoint = FindApropriateHeight(line, lineReal);
                                    double froundHeight = endPoint.Z + val;

                                    if (curLevel != null)
                                    {
                                        if (froundHeight < curLevel.ProjectElevation)//if block under the curlevel then redo to start point
                                        {
                                            lineReal = LineUtils.NewLineBound(new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, _startPoint.Z),
                                                                          new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, _startPoint.Z));
                                        }
                                        else
                                        {
                                            lineReal = LineUtils.NewLineBound(new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, froundHeight),
                                                                          new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, froundHeight));
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    else if (wall is FamilyInstance)
                    {
                        bool hasToModify = false;

                        if (hasToModify)
                        {
                            Parameter param = ParameterUtilsAc.GetParameter(wall, BuiltInParameter.INSTANCE_ELEV_OFFSET_PARAM);
                            if (param != null)
                            {
                                double val = param.AsDouble();
                                XYZ endPoint = XYZ.Zero;
                                if (wall.Location is LocationCurve)
                                {
                                    endPoint = (LocationUtils.GetLocationCurveCurve(wall)).GetEndPoint(0);
                                    endPoint = FindApropriateHeight(LocationUtils.GetLocationCurveCurve(wall) as Line, lineReal);
                                }
                                else if (wall.Location is LocationPoint)
                                {
                                    endPoint = (wall.Location as LocationPoint).Point;
                                }
                                double froundHeight = endPoint.Z + val;

                                if (curLevel != null)
                                {
                                    if (froundHeight < curLevel.ProjectElevation)//if block under the curlevel then redo to start point
                                    {
                                        lineReal = LineUtils.NewLineBound(new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, _startPoint.Z),
                                                                      new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, _startPoint.Z));
                                    }
                                    else
                                    {
                                        lineReal = LineUtils.NewLineBound(new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, froundHeight),
                                                                      new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, froundHeight));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Other family instances use the elevation parameter as an offset
                            // above the Z of their location: the nearest point on a curve, or the
                            // placement point. A location of any other kind leaves the base at
                            // zero, so the height equals the parameter value. The rule that falls
                            // back below curLevel is the same as for the previous category.
                            Parameter param = ParameterUtilsAc.GetParameter(wall, BuiltInParameter.INSTANCE_ELEVATION_PARAM);

                            if (param != null)
                            {
                                double val = param.AsDouble();
                                XYZ endPoint = XYZ.Zero;
                                if (wall.Location is LocationCurve)
                                {
                                    endPoint = ((wall.Location as LocationCurve).Curve).GetEndPoint(0);
                                    endPoint = FindApropriateHeight(LocationUtils.GetLocationCurveCurve(wall) as Line, lineReal);
                                }
                                else if (wall.Location is LocationPoint)
                                {
                                    endPoint = (wall.Location as LocationPoint).Point;
                                }

                                double froundHeight = endPoint.Z + val;
                                if (curLevel != null)
                                {
                                    if (froundHeight < curLevel.ProjectElevation)//if block under the curlevel then redo to start point
                                    {
                                        lineReal = LineUtils.NewLineBound(new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, _startPoint.Z),
                                                                      new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, _startPoint.Z));
                                    }
                                    else
                                    {
                                        lineReal = LineUtils.NewLineBound(new XYZ(_modifiedStartPoint.X, _modifiedStartPoint.Y, froundHeight),
                                                                      new XYZ(_modifiedEndPoint.X, _modifiedEndPoint.Y, froundHeight));
                                    }
                                }
                            }
                        }
                    }
                    // FindIntersectionsMethod crosses lineReal with the element's geometry read
                    // with options. It returns the crossing points and fills floorFaces with the
                    // faces hit, and the two lists are later read as parallel lists, with
                    // points[0] matched to floorFaces[0].
                    List<XYZ> points = PointAndElement.FindIntersectionsMethod(lineReal, wall, out floorFaces, _uiApp, options);
                    //find nothing now intersects
                    if (floorFaces.Count == 0)
                    {
                        // When no face was hit and the element is not of category id -2000051,
                        // top-level Line objects that have a reference are crossed with lineReal.
                        // Each crossing found becomes a single-reference record.
                        if(wall.Category.Id.IntegerValue != -2000051)
                        {
                            GeometryElement geom = wall.get_Geometry(options);
                            if (geom != null)
                            {
                                foreach (GeometryObject obj in geom)
                                {
                                    if (obj is Line)
                                    {
                                        Line line1 = obj as Line;

                                        if (line1.Reference != null)
                                        {
                                            XYZ xYZ = FindLineIntersectionWithLine(lineReal, line1);
                                            if (xYZ != null)
                                            {
                                                DimensionedElement dimensionElement = new DimensionedElement(wall.Id, wall.Category.Id);
                                                dimensionElement.AddPointAndReference(xYZ, line1.Reference);

                                                listOfDimensionedRefAPI.Add(dimensionElement);
                                            }
                                        }
                                    }
                                }
                            }
                        }            
                    }

                    // dm is the mode configured for this element's category. It is read here only
                    // to skip the symbol-line search in centre-line mode.
                    DimensionCreationMode dm = getDimensionMode(dimensionModes, wall.Category.Id);

                    try
                    {
                        // In face mode with no faces hit, the lines inside each geometry instance
                        // are moved into model space by the instance transform. The record keeps
                        // the transformed first end as its point and the original symbol line's
                        // reference. This path reads the element's LocationCurve, and any
                        // exception here is swallowed so one element cannot abort the transaction.
                        if (dm != DimensionCreationMode.CenterLine)
                        {
                            if (floorFaces.Count == 0)
                            {
                                GeometryElement geom = wall.get_Geometry(options);
                                if (geom != null)
                                {
                                    foreach (GeometryObject obj in geom)
                                    {
                                        if (obj is GeometryInstance)
                                        {
                                            XYZ wallEndPoint = (wall.Location as LocationCurve).Curve.GetEndPoint(0);
                                            XYZ wallEndPoint1 = (wall.Location as LocationCurve).Curve.GetEndPoint(1);

                                            GeometryInstance geometryInstance = obj as GeometryInstance;
                                            GeometryElement geometryElement = geometryInstance.GetSymbolGeometry();
                                            Transform transformation = geometryInstance.Transform;

                                            foreach (GeometryObject obj1 in geometryElement)
                                            {
                                                Line line = obj1 as Line;
                                                if (line != null)
                                                {
                                                    Line newLine = line.CreateTransformed(transformation) as Line;
                                                    if (line.Reference != null)
                                                    {
                                                        if (IsUpright(newLine, lineReal))
                                                        {
                                                            if (checkBoxKilnoti.Checked)
                                                            {
                                                                // With the checkbox on, a symbol line is kept when
                                                                // either of its ends has a Z within 0.0001 of either
                                                                // end of the element's location curve.
                                                                if (Math.Abs(newLine.GetEndPoint(0).Z - wallEndPoint.Z) < 0.0001 || Math.Abs(newLine.GetEndPoint(1).Z - wallEndPoint.Z) < 0.0001
                                                                || Math.Abs(newLine.GetEndPoint(0).Z - wallEndPoint1.Z) < 0.0001 || Math.Abs(newLine.GetEndPoint(1).Z - wallEndPoint1.Z) < 0.0001)
                                                                {
                                                                    DimensionedElement dimensionElement = new DimensionedElement(wall.Id, wall.Category.Id);
                                                                    dimensionElement.AddPointAndReference(newLine.GetEndPoint(0), line.Reference);

                                                                    listOfDimensionedRefAPI.Add(dimensionElement);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // With the checkbox off, a symbol line is kept when
                                                                // an end matches the start point's Z within 0.0001,
                                                                // or when IsPointBetweenPoints reports that the
                                                                // start Z lies between the line's two end heights.
                                                                if (Math.Abs(newLine.GetEndPoint(0).Z - _startPoint.Z) < 0.0001 || Math.Abs(newLine.GetEndPoint(1).Z - _startPoint.Z) < 0.0001
                                                                || IsPointBetweenPoints(newLine.GetEndPoint(1).Z, newLine.GetEndPoint(0).Z, _startPoint.Z))
                                                                {
                                                                    DimensionedElement dimensionElement = new DimensionedElement(wall.Id, wall.Category.Id);
                                                                    dimensionElement.AddPointAndReference(newLine.GetEndPoint(0), line.Reference);

                                                                    listOfDimensionedRefAPI.Add(dimensionElement);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    GeometryElement convertedElementToTransformedSolids = wall.get_Geometry(options);
                    //if is floor than get only bottom face point
                    if (wall is Floor)
                    {
                        try
                        {
                            // Unless CheckIfFloorsNeedDimensioningFromBottoTopFace accepts the
                            // crossings already found, the floor is dimensioned from its bottom
                            // faces. The bottom references are resolved to Face objects, filtered
                            // by GetBottomFaces, and their edges are checked against lineReal.
                            if(!CheckIfFloorsNeedDimensioningFromBottoTopFace(points, floorFaces, lineReal))
                            {
                                Floor floor = wall as Floor;

                                Boolean getIfIsBottomFace = true;
                                Boolean getIfIsCurLevel = false;

                                if(getIfIsCurLevel)
                                {
                                    if(LevelUtils.Level(floor) != null)
                                    {
                                        if(LevelUtils.Level(floor) != curLevel)
                                        {
                                            continue;
                                        }
                                    }
                                }

                                IList<Reference> references = null;
                                if (getIfIsBottomFace)
                                {
                                    references = HostObjectUtils.GetBottomFaces(floor);
                                }
                                else
                                {
                                    references = HostObjectUtils.GetTopFaces(floor);
                                }

                                List<Face> faces = new List<Face>();
                                foreach (Reference reference in references)
                                {
                                    GeometryObject geoObject = floor.GetGeometryObjectFromReference(reference);
                                    if (geoObject is Face)
                                    {
                                        faces.Add(geoObject as Face);
                                    }
                                }

                                // A separate Fine-detail options object is built so the
                                // bottom-face lookup does not depend on the view-based settings
                                // chosen at the top.
                                Options geomOptions = _uiApp.Application.Create.NewGeometryOptions();
                                geomOptions.IncludeNonVisibleObjects = false;
                                geomOptions.ComputeReferences = true;
                                geomOptions.DetailLevel = ViewDetailLevel.Fine;

                                List<Face> facesForDimensions = GetBottomFaces(floor, faces, geomOptions);

                                CheckAndAddFloorDimensionedElementsFromFaceEdges(facesForDimensions, listOfDimensionedRefAPI, floor, lineReal);
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }

                    // Elements of category id -2000051 are cast to CurveElement and their geometry
                    // curve is read as a line. A single record is added when IsUpright accepts the
                    // pair and the two lines cross at a point where the curve has a reference.
                    if (wall.Category.Id.IntegerValue == -2000051)
                    {
                        CurveElement mc = (CurveElement)wall;
                        Line l = mc.GeometryCurve as Line ; //the line

                        if (IsUpright(lineReal, l))
                        {
                            XYZ int1 = FindLineIntersectionWithLine(lineReal, l);
                            if (int1 != null && l.Reference != null)
                            {
                                DimensionedElement dimensionElement = new DimensionedElement(wall.Id, wall.Category.Id);
                                dimensionElement.AddPointAndReference(int1, l.Reference);

                                listOfDimensionedRefAPI.Add(dimensionElement);
                            }
                        }
                    }
                    else if(wall is Pipe)
                    {
                        // Pipes, conduits and category id -2008000 take their references from
                        // edges through findGeometryReferencesFromEdges. All returns true for an
                        // empty list, so an element of that category with no faces hit also takes
                        // this branch.
                        findGeometryReferencesFromEdges(wall, ref listOfDimensionedRefAPI, ref points, floorFaces, lineReal);
                    }
                    else if(wall.Category.Id.IntegerValue == -2008000 && floorFaces.All(x=> x is CylindricalFace))
                    {
                        findGeometryReferencesFromEdges(wall, ref listOfDimensionedRefAPI, ref points, floorFaces, lineReal);
                    }
                    else if (wall is Conduit)
                    {
                        findGeometryReferencesFromEdges(wall, ref listOfDimensionedRefAPI, ref points, floorFaces, lineReal);
                    }
                    else if (wall is Rebar)
                    {
                        var rebar1 = wall as Rebar;
                        DimensionCreationMode dm1 = getDimensionMode(dimensionModes, rebar1.Category.Id);

                        // Rebar uses the mode configured for its own category.
                        // CollectAndSortRebarLines measures relative to _startPoint and adds the
                        // bar line records itself.
                        CollectAndSortRebarLines(wall, _startPoint, ref listOfDimensionedRefAPI, dm1, lineReal);
                    }
                    else if(wall is Truss)
                    {
                        var truss = wall as Truss;

                        GetTrussCenterLines(wall, ref listOfDimensionedRefAPI, lineReal);
                    }
                    else if (wall is FamilyInstance)
                    {
                        // canBeUsedForCenterLine is set only in centre-line mode. It is true for
                        // point-based instances, and for curve-based instances whose location line
                        // IsUpright accepts against lineReal.
                        bool canBeUsedForCenterLine = false;

                        DimensionCreationMode dm1 = getDimensionMode(dimensionModes, wall.Category.Id);

                        if(dm1 == DimensionCreationMode.CenterLine)
                        {
                            if (wall.Location is LocationCurve)
                            {
                                LocationCurve locationCurve = (wall.Location as LocationCurve);
                                Line line = locationCurve.Curve as Line;

                                if (IsUpright(lineReal, line))
                                {

                                    canBeUsedForCenterLine = true;

                                }
                            }
                            else if(wall.Location is LocationPoint)
                            {
                                canBeUsedForCenterLine = true;
                            }
                        }
                       

                        // Instances that IsInTruss reports as part of a truss get no record in
                        // this branch.
                        if (!IsInTruss(wall))
                        {
                            bool pointsExists = true;
                            if (floorFaces.Count == 0)
                            {
                                pointsExists = false;
                            }

                            // When nothing was hit, getFiGeometry searches the instance geometry.
                            // It may refill floorFaces and the record list, and may set pf to a
                            // centre-line point and reference. If faces are still missing, only a
                            // centre-line record can be added.
                            if (!pointsExists) // if no intersections with paintWall get Instance geometry
                            {
                                PointAndReference pf = null;

                                getFiGeometry(wall, lineReal, ref floorFaces, ref listOfDimensionedRefAPI, ref pf);

                                if (floorFaces.Count == 0)
                                {
                                    DimensionedElement dimensionElement = new DimensionedElement(wall.Id, wall.Category.Id);
                                    DimensionCreationMode dmn = getDimensionMode(dimensionModes, wall.Category.Id);

                                    if (dmn == DimensionCreationMode.CenterLine && canBeUsedForCenterLine)
                                    {
                                        if (pf != null)
                                        {
                                            if (pf.Point != null && pf.ReferenceAPI != null)
                                            {
                                                dimensionElement.AddPointAndReference(pf.Point, pf.ReferenceAPI);
                                                listOfDimensionedRefAPI.Add(dimensionElement);
                                            }
                                        }
                                    }

                                    continue;
                                }
                                // A first face whose reference resolves to a FamilySymbol belongs
                                // to type geometry, not to the placed instance, so no record is
                                // made from it.
                                if (GetElementFromReference(floorFaces[0].Reference, _uiApp) is FamilySymbol)
                                {

                                }
                                else
                                {
                                    DimensionedElement dimensionElement = new DimensionedElement(wall.Id, wall.Category.Id);
                                    DimensionCreationMode dmn = getDimensionMode(dimensionModes, wall.Category.Id);

                                    if (dmn == DimensionCreationMode.CenterLine && canBeUsedForCenterLine)
                                    {
                                        // The centre-line reference is added only when pf holds
                                        // both a point and a reference.
                                        if (pf != null && pf.Point != null && pf.ReferenceAPI != null)
                                        {
                                            dimensionElement.AddPointAndReference(pf.Point, pf.ReferenceAPI);
                                        }
                                    }
                                    else
                                    {
                                        // Face references are added to the list by the helper.
                                        CheckAndAddDimensionedElementsToList(points, floorFaces, listOfDimensionedRefAPI, wall, lineReal, 2);
                                    }

                                    if (!dimensionElement.PointAndReference.IsNullOrEmptyIList())
                                    {
                                        listOfDimensionedRefAPI.Add(dimensionElement);
                                    }
                                }
                            }
                            else if (GetElementFromReference(floorFaces[0].Reference, _uiApp) is FamilySymbol)
                            {
                                PointAndReference pf = null;
                                getFiGeometry(wall, lineReal, ref floorFaces, ref listOfDimensionedRefAPI, ref pf);

                                if (floorFaces.Count == 0)
                                {
                                    if(pf != null)
                                    {
                                        if(pf.ReferenceAPI !=null && pf.Point !=null)
                                        {
                                            DimensionCreationMode dmn = getDimensionMode(dimensionModes, wall.Category.Id);
                                            if (dmn == DimensionCreationMode.CenterLine && canBeUsedForCenterLine)
                                            {
                                                DimensionedElement dimensionElement = new DimensionedElement(wall.Id, wall.Category.Id);

                                                dimensionElement.AddPointAndReference(pf.Point, pf.ReferenceAPI);

                                                listOfDimensionedRefAPI.Add(dimensionElement);
                                            }
                                        }             
                                    }
                                    continue;
                                }

                                if (GetElementFromReference(floorFaces[0].Reference, _uiApp) is FamilySymbol)
                                {
                                }
                                else
                                {
                                    DimensionedElement dimensionElement = new DimensionedElement(wall.Id, wall.Category.Id);
                                    DimensionCreationMode dmn = getDimensionMode(dimensionModes, wall.Category.Id);

                                    // In face mode the first two crossings and their faces make
                                    // the record, and one crossing alone adds nothing. In
                                    // centre-line mode the record uses pf.
                                    if (dmn != DimensionCreationMode.CenterLine)
                                    {
                                        if (points.Count >= 2 && floorFaces.Count >= 2)
                                        {
                                            dimensionElement.AddPointAndReference(points[0], floorFaces[0].Reference);
                                            dimensionElement.AddPointAndReference(points[1], floorFaces[1].Reference);
                                        }
                                    }
                                    else
                                    {
                                        if (pf != null)
                                        {
                                            if (pf.ReferenceAPI != null && pf.Point != null)
                                            {
                                                if (dmn == DimensionCreationMode.CenterLine)
                                                {
                                                    dimensionElement.AddPointAndReference(pf.Point, pf.ReferenceAPI);
                                                }
                                            }
                                        }
                                    }

                                    if (!dimensionElement.PointAndReference.IsNullOrEmptyIList())
                                    {
                                        listOfDimensionedRefAPI.Add(dimensionElement);
                                    }
                                }
                            }
                            else
                            {
                                // Faces were hit on the instance itself. Centre-line mode asks
                                // GetCenterLines for pf, while face mode uses the first two
                                // crossings.
                                DimensionedElement dimensionElement = new DimensionedElement(wall.Id, wall.Category.Id);
                                PointAndReference pf = null;
                                DimensionCreationMode dmn = getDimensionMode(dimensionModes, wall.Category.Id);

                                if(dmn == DimensionCreationMode.CenterLine && canBeUsedForCenterLine)
                                {
                                    GetCenterLines(wall, lineReal, ref pf);

                                    if (pf != null)
                                    {
                                        if(pf.ReferenceAPI != null && pf.Point!=null)
                                        {
                                            dimensionElement.AddPointAndReference(pf.Point, pf.ReferenceAPI);
                                        }
                                    }
                                }

                                if(dmn != DimensionCreationMode.CenterLine)
                                {
                                    // Face mode adds two references when two faces are crossed;
                                    // in centre-line mode the element is added only when a centre
                                    // line was allowed and a reference was found.
                                    if (points.Count >= 2 && floorFaces.Count >= 2)
                                    {
                                        dimensionElement.AddPointAndReference(points[0], floorFaces[0].Reference);
                                        dimensionElement.AddPointAndReference(points[1], floorFaces[1].Reference);
                                        listOfDimensionedRefAPI.Add(dimensionElement);
                                    }
                                }
                                else if(canBeUsedForCenterLine && !dimensionElement.PointAndReference.IsNullOrEmptyIList())
                                {
                                    listOfDimensionedRefAPI.Add(dimensionElement);
                                }
                                
                            }
                        }
                        else
                        {

                        }
                    }

                    else if (points.Count >= 2)
                    {
                        // Any other element needs at least two crossings and a face from the
                        // instance rather than its symbol.
                        if (floorFaces.Count == 0)
                        {
                            continue;
                        }
                        if (GetElementFromReference(floorFaces[0].Reference, _uiApp) is FamilySymbol)
                        {

                        }
                        else
                        {
                            PointAndReference pf = null;
                            DimensionCreationMode dmn = getDimensionMode(dimensionModes, wall.Category.Id);
                            // In centre-line mode the generic centre-line lookup runs first. For
                            // walls, GetWallCenterLine runs after it, so any value it sets in pf
                            // replaces the generic one.
                            if (dmn == DimensionCreationMode.CenterLine)
                            {
                                GetCenterLines(wall, lineReal, ref pf);
                                if (wall is Wall)
                                {
                                    GetWallCenterLine(wall, lineReal, ref pf);
                                }
                            }

                            DimensionedElement dimensionElement = new DimensionedElement(wall.Id, wall.Category.Id);

                            if (pf != null)
                            {
                                if (pf.ReferenceAPI != null && pf.Point != null)
                                {
                                    dimensionElement.AddPointAndReference(pf.Point, pf.ReferenceAPI);

                                    listOfDimensionedRefAPI.Add(dimensionElement);
                                }
                            }

                            if(dmn != DimensionCreationMode.CenterLine)
                            {
                                CheckAndAddDimensionedElementsToList(points, floorFaces, listOfDimensionedRefAPI, wall, lineReal, 2);
                            }
                        }
                    }
                }

                // Each record is sorted by its first point, using X when sortByX is set and Y
                // otherwise. The later rules sort the unsorted list again, so the last rule that
                // matches decides the order.
                List<DimensionedElement> listOfFinalDimensionedRefAPI = null;

                if(sortByX)
                {
                    listOfFinalDimensionedRefAPI = listOfDimensionedRefAPI.OrderBy(x => x.PointAndReference.First().Point.X).ToList();
                }
                else
                {
                    listOfFinalDimensionedRefAPI = listOfDimensionedRefAPI.OrderBy(x => x.PointAndReference.First().Point.Y).ToList();
                }

                // A vertical measurement, where start and end share X and Y, is ordered by Z. For
                // example, start (5, 5, 0) and end (5, 5, 10) sort bottom to top. The same happens
                // when the axis flag matches the chosen sort axis.
                if (IsXAndYEqual(_startPoint, _endPoint) || (Y && !sortByX) || (X && sortByX))
                {
                    listOfFinalDimensionedRefAPI = listOfDimensionedRefAPI.OrderBy(x => x.PointAndReference.First().Point.Z).ToList();
                }
                // When start and end share Z and the X flag and sortByX are both set, the order
                // returns to Y.
                if (IsZEqual(_startPoint, _endPoint) && (X && sortByX))
                {
                    listOfFinalDimensionedRefAPI = listOfDimensionedRefAPI.OrderBy(x => x.PointAndReference.First().Point.Y).ToList();
                }

                // The checkbox chooses between one dimension line through every record and
                // separate dimensions built per element with the category modes in dimInfo.
                if (checkBoxOneDimensionLine.Checked)
                {
                    InsertDimensionAsOneLineForElements(listOfFinalDimensionedRefAPI);
                }
                else
                {
                    InsertDimensionsForElements(listOfFinalDimensionedRefAPI, dimInfo);
                } 

                // The commit comes after insertion so the new dimensions are saved. If any step
                // above throws, the catch rolls back instead, and nothing from this pick remains
                // in the document.
                transaction.Commit();

            }
            catch (Exception ex)
            {
                transaction.RollBack();
            }
        }
    }
}
