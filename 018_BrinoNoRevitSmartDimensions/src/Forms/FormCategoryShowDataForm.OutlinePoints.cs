/*
 * Finds the Reference on an element's geometry, and the point on a given line where it lies, and
 * builds the 3D box corners p1 and p2 around a two-point segment. For center lines, candidate
 * Lines are read from family symbol geometry in symbol space and moved into the model with a
 * Transform. When there are several candidates, they are sorted along the axis they are spread on,
 * and the middle one of exactly three wins. The box helpers take the XY extent from the two points
 * and the Z extent from the level and next level, the section crop box or the points. The active
 * view, checkBoxKilnoti and ResetXorYorZ's flags decide which case applies, so results depend on
 * the view active at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions;
using BrinoNo.Geometry;
using BrinoNo.Revit.UnitUtilities;
using Autodesk.Revit.DB.Structure;
using System.Data;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;
using BrinoNo.Common;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
    {

        #region Private methods

        /// <summary>
        /// Each candidate pairs a Transform with a symbol-space Line, and candidate lines are only
        /// compared after CreateTransformed. On an empty list, reference and intersectPoint keep
        /// the caller's values. When a point is found, it is myLine.Project of a candidate's
        /// transformed start, so it lies on myLine's curve.
        /// </summary>
        public void FindCenterLineFromPossibleCenterLines(List<Tuple<Transform, Line>> possibleCenterLines, Line myLine, ref Reference reference,ref XYZ intersectPoint)
        {
            if (possibleCenterLines.Count != 0)
            {

                // The list is narrowed to lines perpendicular to myLine only if at least one
                // exists; otherwise every candidate stays in play.
                var perp = possibleCenterLines.FindAll(x => myLine.IsLinesPerpendicular(x.Item2));
                if (perp.Count>0)
                {
                    possibleCenterLines = perp;
                }

                // The index 0 line is transformed before sorting. With more than one candidate it
                // and line1 only choose the sort order below, and the point is read after sorting.
                Line line0 = possibleCenterLines[0].Item2.CreateTransformed(possibleCenterLines[0].Item1) as Line;
                if (possibleCenterLines.Count == 1)
                {
                    reference = possibleCenterLines[0].Item2.Reference;
                    IntersectionResult result = myLine.Project(line0.GetEndPoint(0));

                    if (result != null)
                        intersectPoint = result.XYZPoint;
                }
                else
                {
                    Line line1 = possibleCenterLines[1].Item2.CreateTransformed(possibleCenterLines[1].Item1) as Line;
                    XYZ startPoint1 = line0.GetEndPoint(0);
                    XYZ endPoint1 = line1.GetEndPoint(0);
                    XYZ startPoint0 = line0.GetEndPoint(0);
                    XYZ endPoint0 = line0.GetEndPoint(1);
                    // Despite their names, startPoint1 and endPoint1 are the starts of the first
                    // two candidates. If their X values differ by under 0.0001, the candidates are
                    // taken to be spread along Y and are sorted by Y; otherwise they are sorted by
                    // X.
                    if (Math.Abs(startPoint1.X - endPoint1.X) < 0.0001)
                    {
                        possibleCenterLines = possibleCenterLines.OrderBy(x => ((Line)x.Item2.CreateTransformed(x.Item1)).GetEndPoint(0).Y).ToList();
                    }
                    else
                    {
                        possibleCenterLines = possibleCenterLines.OrderBy(x => ((Line)x.Item2.CreateTransformed(x.Item1)).GetEndPoint(0).X).ToList();
                    }
                    // IsXEqual reads the class members _startPoint and _endPoint, not parameters.
                    // When it holds, a final sort by Z replaces the axis sort, and since LINQ
                    // OrderBy is stable, equal Z values keep the earlier X or Y order.
                    if (IsXEqual(_startPoint,_endPoint))
                    {
                        possibleCenterLines = possibleCenterLines.OrderBy(x => ((Line)x.Item2.CreateTransformed(x.Item1)).GetEndPoint(0).Z).ToList();
                    }

                    // Exactly three candidates picks the middle one. For example, starts at X = 0,
                    // 1.5 and 3 sort to that order, and the line starting at 1.5 is used.
                    if (possibleCenterLines.Count == 3)
                    {
                        reference = possibleCenterLines[1].Item2.Reference;
                        // The start of the middle candidate is projected onto the dimension line,
                        // as in the other branches.
                        Line middleLine = possibleCenterLines[1].Item2.CreateTransformed(possibleCenterLines[1].Item1) as Line;
                        IntersectionResult result = myLine.Project(middleLine.GetEndPoint(0));
                        if (result != null)
                            intersectPoint = result.XYZPoint;

                    }
                    else
                    {
                        // With two, or four or more, candidates, the first after sorting is used,
                        // which is the one with the lowest start coordinate on the chosen axis.
                        reference = possibleCenterLines[0].Item2.Reference;
                        IntersectionResult result = myLine.Project(((Line)possibleCenterLines[0].Item2.CreateTransformed(possibleCenterLines[0].Item1)).GetEndPoint(0));
                        if (result != null)
                            intersectPoint = result.XYZPoint;


                    }
                }
            }

        }

        /// <summary>
        /// Looks through the element's family symbol geometry for the Line to reference. t must map
        /// symbol space to the model, because lines are compared and projected in symbol space and
        /// points are mapped back with t, not with the instance's own transform. A curve-based
        /// element matches lines by length, and a point-based one gathers upright lines as
        /// candidates.
        /// </summary>
        private void GetCenterLinesInInstanceView(Element el, Line myLine, ref Reference reference,ref  XYZ intersectPoint, Transform t)
        {
            // ComputeReferences makes each returned Line carry a Reference that can be handed back
            // to the caller. IncludeNonVisibleObjects also returns lines that are not drawn in the
            // view.
            Options options = _uiApp.Application.Create.NewGeometryOptions();
            options.IncludeNonVisibleObjects = true;
            options.ComputeReferences = true;
          
            // Geometry is taken as the active view shows it, so the same element can yield
            // different lines in different views.
            options.View = _uiApp.ActiveUIDocument.Document.ActiveView;
            bool isLocationPoint = false;
            LocationCurve hLoc = null;
            Line lineLoc = null;
            // Any location that is not a LocationPoint is cast to LocationCurve and used at once.
            // lineLength stays 0 for point-based elements and is then never read.
            if (el.Location is LocationPoint)
            {
                isLocationPoint = true;
            }
            else
            {
                // Any location other than a point is assumed to be a curve. lineLoc is null when
                // that curve is not a Line.
                hLoc = el.Location as LocationCurve;
                 lineLoc = hLoc.Curve as Line;
            }
            

            List<Line> possibleCenterLines = new List<Line>();
            double lineLength = 0;
            if (!isLocationPoint)
            {
                lineLength = hLoc.Curve.ApproximateLength;
            }

            GeometryElement geometryElement = el.get_Geometry(options);

            // Only GeometryInstance objects at the top level of the element geometry are searched.
            // Solids or lines sitting directly in the element geometry are skipped.
            foreach (GeometryObject geometryObject in geometryElement)
            {
                GeometryInstance geometryInstance = geometryObject as GeometryInstance;
                if (geometryInstance != null)
                {
                    GeometryInstance gi = geometryInstance;
                    foreach (GeometryObject geometryObject1 in gi.SymbolGeometry)
                    {
                        if (geometryObject1 is Line)
                        {
                            Line line1 = geometryObject1 as Line;
                            if (!isLocationPoint)
                            {
                                // A symbol line counts as the element's own axis when its length
                                // equals the location curve's length within 0.0001. Each match
                                // overwrites reference and intersectPoint, so the last match in
                                // iteration order is kept.
                                if (Math.Abs(line1.ApproximateLength - lineLength) <= 0.0001)
                                {
                                    // myLine is moved into symbol space with t.Inverse so both
                                    // lines share coordinates. intersectPoint becomes null when
                                    // GetIntersection returns null.
                                    XYZ intersection = GetIntersection(line1, myLine.CreateTransformed(t.Inverse) as Line);
                                    intersectPoint = intersection != null ? t.OfPoint(intersection) : null;

                                    reference = line1.Reference;
                                }
                            }
                            else
                            {
                                LocationPoint hPointLoc = el.Location as LocationPoint;

                                // Point-based elements: myLine's start is brought into symbol
                                // space with the inverse of t, projected onto the symbol-space
                                // line, and the result is moved into the model with t.
                                IntersectionResult result = line1.Project(t.Inverse.OfPoint(myLine.GetEndPoint(0)));
                                if (result != null)
                                {
                                    intersectPoint = t.OfPoint( result.XYZPoint);

                                    XYZ lineP0 = line1.GetEndPoint(0);
                                    XYZ lineP12 = line1.GetEndPoint(1);
                                    XYZ myP0 = myLine.GetEndPoint(0);
                                    XYZ myP1 = myLine.GetEndPoint(1);
                                    XYZ lineP00 = t.OfPoint(lineP0);
                                    XYZ lineP01 = t.OfPoint(lineP12);
                                         Line foundLine = LineUtils.NewLineBound(lineP00, lineP01);
                                    // The upright test runs on the line moved into model space
                                    // with t, alongside myLine. Only lines that pass it become
                                    // candidates for the selection after the loop.
                                    if (IsUpright(myLine, foundLine))
                                    {
                                        possibleCenterLines.Add(line1);
                                        }


                                }

                            }

                            // For point-based elements every Line seen sets reference, so without
                            // a later selection the last line visited wins.
                            if (isLocationPoint)
                                reference = line1.Reference;
                        }
                    }
                }
            }
            // The candidates are selected only for point-based elements, since only that branch
            // adds to the list.
            if (possibleCenterLines.Count !=0)
            {
                // With a single candidate, its start-side projection of myLine's start replaces
                // whatever the loop left in intersectPoint.
                if (possibleCenterLines.Count == 1)
                {
                        reference = possibleCenterLines[0].Reference;

                        IntersectionResult result = possibleCenterLines[0].Project(t.Inverse.OfPoint(myLine.GetEndPoint(0)));
                    if (result != null)
                    {
                        intersectPoint = t.OfPoint(result.XYZPoint);
                        reference = possibleCenterLines[0].Reference;

                    }

                    }
                else
                {
                    XYZ startPoint1 = possibleCenterLines[0].GetEndPoint(0);
                    XYZ endPoint1 = possibleCenterLines[1].GetEndPoint(0);
                    XYZ startPoint0 = t.OfPoint(possibleCenterLines[0].GetEndPoint(0));
                    XYZ endPoint0 = t.OfPoint(possibleCenterLines[0].GetEndPoint(1));
                    // The axis test compares the X of the first two candidates' starts in symbol
                    // space, and sorting is also done on symbol-space coordinates.
                    if (Math.Abs(startPoint1.X - endPoint1.X) < 0.0001)
                    {
                        possibleCenterLines = possibleCenterLines.OrderBy(x =>x.GetEndPoint(0).Y).ToList();
                    }
                    else
                    {
                        possibleCenterLines = possibleCenterLines.OrderBy(x => x.GetEndPoint(0).X).ToList();
                    }
             

                    // Only exactly three candidates override the loop's values, using the middle
                    // one. With two, or four or more, reference and intersectPoint stay as the
                    // loop last set them.
                    if (possibleCenterLines.Count == 3)
                    {
                        reference = possibleCenterLines[1].Reference;
                        IntersectionResult result = possibleCenterLines[1].Project(t.Inverse.OfPoint(myLine.GetEndPoint(0)));
                        if (result != null)
                            intersectPoint = t.OfPoint(result.XYZPoint);
                    }
                }
            }
        


        }



        /// <summary>
        /// True only for a FamilyInstance whose Host has a category id equal to -2001336. An
        /// unhosted instance, or any other element type, gives false.
        /// </summary>
        private bool IsInTruss(Element el)
        {
            if (el is FamilyInstance)
            {
                FamilyInstance fi = (FamilyInstance)el;
                if (fi.Host != null)
                {
                    if (fi.Host.Category.Id.IntegerValue == -2001336)//StructuralTruss
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the raw integer of the given id with the OST_StructuralTruss built-in category
        /// value and with -2000051. It therefore answers true only for those category ids, not for
        /// element ids.
        /// </summary>
        private bool IsElementJustSingleReference(ElementId elementId)
        {
            try
            {


                if (elementId.IntegerValue == (int)BuiltInCategory.OST_StructuralTruss)
                {
                    return true;
                }
                if (elementId.IntegerValue == -2000051)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {

                return false;
            }

        }

        /// <summary>
        /// Fills p1 with the minimum corner and p2 with the maximum corner of a box around the
        /// segment. The parameters _startPoint and _endPoint hide the class members of the same
        /// names inside this method. Example for a non-section view: start (0,5,3), end (4,1,10),
        /// level at 0, next level at 12 gives p1 (0,1,0) and p2 (4,5,12).
        /// </summary>
        public void getOulinePoints(XYZ _startPoint, XYZ _endPoint, ref XYZ p1, ref XYZ p2, Level level, bool upByZ, double upZ)
        {
            ViewType vt = _uiApp.ActiveUIDocument.Document.ActiveView.ViewType;

            FindMinMaxCoordinatesForBoundingBox(_startPoint, _endPoint, out double maxX, out double minX, out double maxY, out double minY);
            double h = 0;
            // h is the storey height above level. It stays 0 when there is no next level, which
            // selects the fixed 15-unit band below.
            Level nextLevel = getNextLevelFromLevel(_uiApp, level);
            if (nextLevel != null)
            {
                h = nextLevel.ProjectElevation - level.ProjectElevation;
            }

            if (h == 0.0)
            {
                if (vt == ViewType.Section)
                {
                    bool flag2 = false;
                    bool flag3 = false;
                    bool flag4 = false;
                    // ResetXorYorZ fills the three flags, and only the second one is read here.
                    // When it is set, the box's Y range comes from the section crop box instead of
                    // the two points.
                    ResetXorYorZ(ref flag2, ref flag3, ref flag4);
                    if (flag3)
                    {
                        SetBoundingBoxPointsBySectionBox(ref minY, ref maxY);
                    }
                    if (level != null)
                    {
                        p1 = new XYZ(minX, minY, level.ProjectElevation);
                        p2 = new XYZ(maxX, maxY, level.ProjectElevation + 15);
                        if (checkBoxKilnoti.Checked)
                        {
                            p1 = new XYZ(minX, minY, level.ProjectElevation);
                            p2 = new XYZ(maxX, maxY, level.ProjectElevation + 15);
                        }
                    }
                    else
                    {
                        p1 = new XYZ(minX, minY, _startPoint.Z);
                        p2 = new XYZ(maxX, maxY, _startPoint.Z + 15);


                    }
                }
                else
                {
                    if (level != null)
                    {
                        p1 = new XYZ(minX, minY, level.ProjectElevation);
                        p2 = new XYZ(maxX, maxY, level.ProjectElevation + 15);
                    }
                    else
                    {
                        p1 = new XYZ(minX, minY, _startPoint.Z);
                        p2 = new XYZ(maxX, maxY, _startPoint.Z + 15);
                    }
                }
            }
            else
            {
                // With a next level in a section view, the default Z range spans the lower to the
                // higher point Z, plus 0.1. For example, Z values 3 and 10 give 3 to 10.1.
                if (vt == ViewType.Section)
                {
                    bool flag5 = false;
                    bool flag6 = false;
                    bool flag7 = false;

                    ResetXorYorZ(ref flag5, ref flag6, ref flag7);
                    if (level != null)
                    {
                        if (_startPoint.Z < _endPoint.Z)
                        {
                            p1 = new XYZ(minX, minY, _startPoint.Z);
                            p2 = new XYZ(maxX, maxY, _endPoint.Z + 0.1);

                        }
                        else
                        {
                            p1 = new XYZ(minX, minY, _endPoint.Z);
                            p2 = new XYZ(maxX, maxY, _startPoint.Z + 0.1);

                        }
                        // A checked checkBoxKilnoti overrides the point-based range with the full
                        // storey band from level to level plus h.
                        if (checkBoxKilnoti.Checked)
                        {
                            p1 = new XYZ(minX, minY, level.ProjectElevation);
                            p2 = new XYZ(maxX, maxY, level.ProjectElevation + h);
                        }
                        else if (IsXEqual(_startPoint,_endPoint))
                        {
                            if (_startPoint.Z < _endPoint.Z)
                            {
                                p1 = new XYZ(minX, minY, _startPoint.Z);
                                p2 = new XYZ(maxX, maxY, _endPoint.Z + 0.1);

                            }
                            else
                            {
                                p1 = new XYZ(minX, minY, _endPoint.Z);
                                p2 = new XYZ(maxX, maxY, _startPoint.Z + 0.1);

                            }
                        }


                    }
                    else
                    {
                        // Without a level, Z always starts at the start point and extends 15 units
                        // up, whatever the end point's Z is.
                        p1 = new XYZ(minX, minY, _startPoint.Z);
                        p2 = new XYZ(maxX, maxY, _startPoint.Z + 15);


                    }
                }
                else
                {
                    // Outside section views, the full storey height is used whenever a level is
                    // given. The crop box is never consulted in that case.
                    if (level != null)
                    {
                        p1 = new XYZ(minX, minY, level.ProjectElevation);
                        p2 = new XYZ(maxX, maxY, level.ProjectElevation + h);
                    }
                    else
                    {

                        p1 = new XYZ(minX, minY, _startPoint.Z);
                        p2 = new XYZ(maxX, maxY, _startPoint.Z + 15);


                    }
                }
            }



        }

        /// <summary>
        /// Orders the X and Y coordinates of the two points independently. For example, (5,1) and
        /// (2,4) give minX 2, maxX 5, minY 1, maxY 4. Equal coordinates end up in both the min and
        /// the max.
        /// </summary>
        private void FindMinMaxCoordinatesForBoundingBox(XYZ _startPoint, XYZ _endPoint, out double maxX, out double minX, out double maxY, out double minY)
        {
            if (_startPoint.X > _endPoint.X)
            {
                maxX = _startPoint.X;
                minX = _endPoint.X;
            }
            else
            {
                maxX = _endPoint.X;
                minX = _startPoint.X;

            }
            if (_startPoint.Y > _endPoint.Y)
            {
                maxY = _startPoint.Y;
                minY = _endPoint.Y;
            }
            else
            {
                maxY = _endPoint.Y;
                minY = _startPoint.Y;

            }
        }

        /// <summary>
        /// Returns the start of oneOfMultipleWall's location curve, or its location point. It
        /// returns null for any other kind of location.
        /// </summary>
        private XYZ getSelectedElementLocation()
        {
            XYZ loc = null;
            if (oneOfMultipleWall.Location is LocationCurve)
            {
                LocationCurve lc = oneOfMultipleWall.Location as LocationCurve;
                loc = lc.Curve.GetEndPoint(0);
            }
            else if (oneOfMultipleWall.Location is LocationPoint)
            {
                LocationPoint lc = oneOfMultipleWall.Location as LocationPoint;
                loc = lc.Point;
            }
            return loc;
        }

        /// <summary>
        /// Replaces only the Y range, taking it from the active view's crop box corners mapped into
        /// model coordinates with the box's own transform.
        /// </summary>
        private void SetBoundingBoxPointsBySectionBox(ref double minY, ref double maxY)
        {
            BoundingBoxXYZ bb = _uiApp.ActiveUIDocument.Document.ActiveView.CropBox;
            Transform t = bb.Transform;
            if (bb != null)
            {
                XYZ p0 = t.OfPoint(bb.Min);

                XYZ p1 = t.OfPoint(bb.Max);
                // After the transform the corners can come out in either Y order, so they are
                // swapped to make minY the smaller value.
                if (p0.Y > p1.Y)
                {

                    XYZ pp = p0;
                    p0 = p1;
                    p1 = pp;
                }
                minY = p0.Y;
                maxY = p1.Y;
            }

        }

        /// <summary>
        /// Returns both crop box corners in model coordinates without reordering. After a rotating
        /// transform, minP is not necessarily below maxP on every axis.
        /// </summary>
        private void SetBoundingBoxBySectionCropBox(ref XYZ minP, ref XYZ maxP)
        {
            BoundingBoxXYZ bb = _uiApp.ActiveUIDocument.Document.ActiveView.CropBox;
            Transform t = bb.Transform;
            if (bb != null)
            {
                minP = t.OfPoint(bb.Min);

                maxP = t.OfPoint(bb.Max);
            }

        }

        /// <summary>
        /// Passes the crop box corners, in model coordinates, to findBoxWidth. It returns 0 only
        /// when that branch is not entered.
        /// </summary>
        private double findSectionBoxWidth()
        {
            double length = 0;
            BoundingBoxXYZ bb = _uiApp.ActiveUIDocument.Document.ActiveView.CropBox;
            Transform t = bb.Transform;
            if (bb != null)
            {
                XYZ p0 = t.OfPoint(bb.Min);

                XYZ p1 = t.OfPoint(bb.Max);
                length = findBoxWidth(p0, p1);
            }
            return length;

        }

        /// <summary>
        /// The result is the signed value minP.Y minus maxP.Y. For example, minP.Y 2 and maxP.Y 7
        /// give -5.
        /// </summary>
        private double findBoxWidth(XYZ minP, XYZ maxP)
        {
            double distance = minP.DistanceTo(maxP);
            double absX = Math.Abs(maxP.X - minP.X);
            double absY = minP.Y - maxP.Y;
            double absZ = Math.Abs(maxP.Z - minP.Z);

            return absY;

        }

        /// <summary>
        /// True only when rd, upD and vd each match BasisX, BasisY and BasisZ respectively, within
        /// IsAlmostEqualTo's default tolerance.
        /// </summary>
        private bool IsCoordinatesOk()
        {
            if (rd.IsAlmostEqualTo(XYZ.BasisX) && upD.IsAlmostEqualTo(XYZ.BasisY) && vd.IsAlmostEqualTo(XYZ.BasisZ))
            {
                return true;
            }
            

            return false;
        }

        /// <summary>
        /// Same box rules as getOulinePoints, with three differences. The section crop box can also
        /// narrow Y when a next level exists. A view without a GenLevel uses the points' own Z
        /// span. A vertical segment is detected with IsXAndYEqual.
        /// </summary>
        public void getOulinePointsRebar(XYZ _startPoint, XYZ _endPoint, ref XYZ p1, ref XYZ p2, Line lcLine,Level level)
        {
            FindMinMaxCoordinatesForBoundingBox(_startPoint, _endPoint, out double maxX, out double minX, out double maxY, out double minY);
            ViewType vt = _uiApp.ActiveUIDocument.Document.ActiveView.ViewType;
            View currentView = _uiApp.ActiveUIDocument.Document.ActiveView;
            // GenLevel is only consulted when no level is passed and the active view is a section.
            Level genLevel = currentView.GenLevel;
            double nextLevelHeight = 0;
            Level nextLevel = getNextLevelFromLevel(_uiApp, level);
            if (nextLevel != null)
            {
                nextLevelHeight = nextLevel.ProjectElevation - level.ProjectElevation;
            }

            bool flag2 = false;
            bool flag3 = false;
            bool flag4 = false;
            // The flags are filled for every view type, but only the second is read, and only in
            // section views.
            ResetXorYorZ(ref flag2, ref flag3, ref flag4);
            // With nextLevelHeight 0, the checkbox branch below uses the 15-unit band above the
            // level elevation.
            if (nextLevelHeight == 0)
            {
                if (vt == ViewType.Section)
                {
                    if (flag3)
                    {
                        SetBoundingBoxPointsBySectionBox(ref minY, ref maxY);

                    }
                    if (level != null)
                    {
                        p1 = new XYZ(minX, minY, level.ProjectElevation);
                        p2 = new XYZ(maxX, maxY, level.ProjectElevation + 15);
                        if (checkBoxKilnoti.Checked)
                        {
                            p1 = new XYZ(minX, minY, level.ProjectElevation);
                            p2 = new XYZ(maxX, maxY, level.ProjectElevation + 15);
                        }
                    }
                    else
                    {
                        p1 = new XYZ(minX, minY, _startPoint.Z);
                        p2 = new XYZ(maxX, maxY, _startPoint.Z + 15);
                        // Without a level on the view either, Z spans exactly from the lower to
                        // the higher point, with no padding. A horizontal segment therefore yields
                        // a flat box.
                        if (genLevel == null)
                        {
                            if (_startPoint.Z <= _endPoint.Z)
                            {
                                p1 = new XYZ(minX, minY, _startPoint.Z);
                                p2 = new XYZ(maxX, maxY, _endPoint.Z);
                            }
                            else
                            {
                                p1 = new XYZ(minX, minY, _endPoint.Z);
                                p2 = new XYZ(maxX, maxY, _startPoint.Z);
                            }


                        }


                    }
                }
                else
                {
                    if (level != null)
                    {
                        p1 = new XYZ(minX, minY, level.ProjectElevation);
                        p2 = new XYZ(maxX, maxY, level.ProjectElevation + 15);
                    }
                    else
                    {
                        p1 = new XYZ(minX, minY, _startPoint.Z);
                        p2 = new XYZ(maxX, maxY, _startPoint.Z + 15);


                    }
                }
            }
            else
            {
                if (vt == ViewType.Section)
                {
                    if (flag3)
                    {
                        SetBoundingBoxPointsBySectionBox(ref minY, ref maxY);

                    }
                    if (level != null)
                    {
                        // The default in a section with a next level is a 0.1-thick band at the
                        // start point's Z.
                        p1 = new XYZ(minX, minY, _startPoint.Z);
                        p2 = new XYZ(maxX, maxY, _startPoint.Z + 0.1);

                        // When the points share X and Y, the segment is vertical and the band
                        // grows to cover both Z values, plus 0.1.
                        if (IsXAndYEqual(_startPoint,_endPoint))
                        {
                            if (_startPoint.Z < _endPoint.Z)
                            {
                                p1 = new XYZ(minX, minY, _startPoint.Z);
                                p2 = new XYZ(maxX, maxY, _endPoint.Z + 0.1);

                            }
                            else
                            {
                                p1 = new XYZ(minX, minY, _endPoint.Z);
                                p2 = new XYZ(maxX, maxY, _startPoint.Z + 0.1);

                            }
                        }

                        // A checked checkBoxKilnoti replaces any range above with the storey band
                        // from level to level plus nextLevelHeight.
                        if (checkBoxKilnoti.Checked)
                        {
                            p1 = new XYZ(minX, minY, level.ProjectElevation);
                            p2 = new XYZ(maxX, maxY, level.ProjectElevation + nextLevelHeight);
                        }


                    }
                    else
                    {
                        p1 = new XYZ(minX, minY, _startPoint.Z);
                        p2 = new XYZ(maxX, maxY, _startPoint.Z + 15);

                    }
                }
                else
                {
                    if (level != null)
                    {
                        p1 = new XYZ(minX, minY, level.ProjectElevation);
                        p2 = new XYZ(maxX, maxY,level.ProjectElevation+ nextLevelHeight);
                    }
                    else
                    {
                        // In this case p1 and p2 share the start point's Z, so the box has no
                        // height.
                        p1 = new XYZ(minX, minY, _startPoint.Z);
                        p2 = new XYZ(maxX, maxY, _startPoint.Z );


                    }
                }
            }
        }

        #endregion
    }
}
