/*
 * Builds Revit dimensions across structural elements along a user line. For each element it finds
 * the geometry line that acts as the element's center line and the point where that line meets the
 * user line. The finders read element geometry with references computed and pick candidate lines
 * by matching the length of the element's location curve, or by projection for point-based
 * elements. They report a Reference and an XYZ either through ref parameters or as
 * DimensionedElement entries appended to the caller's list. When several candidates survive, they
 * are sorted along X or Y and the middle one of exactly three is taken. InsertDimensionOnElement
 * then uses a DimensionedElement's first and last pairs to create a dimension in the active view,
 * after flags from ResetXorYorZ decide which coordinates are flattened.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB.Structure;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.UI;
using BrinoNo.Geometry.DataClasses;
using BrinoNo.Geometry;
using Document = Autodesk.Revit.DB.Document;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
  public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Multiplies two vectors component by component; it is neither a dot nor a cross product. For
    /// example, (2,3,4) and (1,0,5) give (2,0,20).
    /// </summary>
    private XYZ MultiplyXYZ(XYZ vd, XYZ p1)
    {
      double newX = vd.X * p1.X;
      double newY = vd.Y * p1.Y;
      double newZ = vd.Z * p1.Z;
      return new XYZ(newX, newY, newZ);
    }
    /// <summary>
    /// Creates one dimension from the first and last point/reference pairs of dimElement; with
    /// fewer than two pairs nothing happens. Revit only accepts NewDimension inside an open
    /// transaction, so the caller must have one running. Any exception is caught and dropped, so a
    /// failure yields no dimension and no message.
    /// </summary>
    private void InsertDimensionOnElement(DimensionedElement dimElement)
    {
      try
      {
        Document revitDoc = _uiApp.ActiveUIDocument.Document;
        if (dimElement.PointAndReference.Count > 1)
        {
          // Only the two ends of the list are used, so pairs in the middle add nothing to the
          // dimension.
          XYZ pt1 = dimElement.PointAndReference.First().Point;
          XYZ pt2 = dimElement.PointAndReference.Last().Point;
          Reference reference1 = dimElement.PointAndReference.First().ReferenceAPI;
          Reference reference2 = dimElement.PointAndReference.Last().ReferenceAPI;

          ReferenceArray referenceArray = new ReferenceArray();
          referenceArray.Append(reference1);
          referenceArray.Append(reference2);

          XYZ pp1 = new XYZ(pt1.X, pt1.Y, pt1.Z);
          XYZ pp2 = new XYZ(pt2.X, pt2.Y, pt2.Z);
          XYZ point1 = pp1;
          XYZ point2 = pp2;
          //الذي يحدد هل خطي الشاقول او الافقي او المائل
          bool isZ = false, isX = false, isY = false;
          // ResetXorYorZ sets the three flags by ref. The blocks below run in order Y, X, Z, so if
          // more than one flag is set, the later block wins. Example for isY: pt1 (1,2,3) and pt2
          // (4,2,3) become (1,2,0) and (4,2,0).
          ResetXorYorZ(ref isZ, ref isX, ref isY);
          if (isY)
          {
            point1 = new XYZ(pp1.X, pp1.Y, 0);
            point2 = new XYZ(pp2.X, pp2.Y, 0);
          }
          if (isX)
          {
            point1 = new XYZ(pp1.X, 0, 0);
            point2 = new XYZ(pp2.X, 0, 0);
            // With the checkbox unchecked, Z is kept and the points lie in the XZ plane. With it
            // checked, Z is kept only when IsXEqual(_startPoint, _endPoint); otherwise both points
            // stay on the X axis.
            if (!checkBoxKilnoti.Checked)
            {
              point1 = new XYZ(pp1.X, 0, pp1.Z);
              point2 = new XYZ(pp2.X, 0, pp2.Z);
            }
            else
            {
              if (IsXEqual(_startPoint, _endPoint))
              {
                point1 = new XYZ(pp1.X, 0, pp1.Z);
                point2 = new XYZ(pp2.X, 0, pp2.Z);
              }
            }
          }
          if (isZ)
          {
            point1 = new XYZ(0, pp1.Y, pp1.Z);
            point2 = new XYZ(0, pp2.Y, pp2.Z);
          }
          // With no flag set, Z is dropped, the same as in the isY case.
          if (!isZ && !isX && !isY)
          {
            point1 = new XYZ(pp1.X, pp1.Y, 0);
            point2 = new XYZ(pp2.X, pp2.Y, 0);
          }
          // The coincidence test compares the original points, not the flattened ones.
          if (!pt1.IsAlmostEqualTo(pt2))
          {
            // The dimension line runs through the flattened points in the active view, and
            // SetConiniousLineStyle is applied to the new dimension afterwards.
            Line lineAxis = LineUtils.NewLineBound(point1, point2);
            XYZ vvd = point1.Subtract(point2).Normalize();
            XYZ veww = _uiApp.ActiveUIDocument.Document.ActiveView.ViewDirection;
            XYZ per = _uiApp.ActiveUIDocument.Document.ActiveView.SketchPlane?.GetPlane().Normal;
            double cosAngle = (vvd).DotProduct(veww);

            Autodesk.Revit.DB.Dimension newDimension = revitDoc.Create.NewDimension(revitDoc.ActiveView, lineAxis, referenceArray);
            SetConiniousLineStyle(newDimension);
          }
        }
      }
      catch (Exception exc)
      {

      }
    }
    /// <summary>
    /// Expects el to be a Truss whose location curve is a Line; the casts are not checked before
    /// use. It appends one DimensionedElement per matching geometry line to dimensionElements.
    /// </summary>
    private void GetTrussCenterLines(Element el, ref List<DimensionedElement> dimensionElements, Line myLine)
    {
      Autodesk.Revit.DB.Options opt1 = _uiApp.Application.Create.NewGeometryOptions();
      opt1.IncludeNonVisibleObjects = true;
      opt1.DetailLevel = Autodesk.Revit.DB.ViewDetailLevel.Fine;
      opt1.ComputeReferences = true;
      GeometryElement gElement = el.get_Geometry(opt1);

      List<Solid> unionedSolid = new List<Solid>();
      List<Line> referencedLines = new List<Line>();
      List<Edge> myEdges = new List<Edge>();

      Autodesk.Revit.DB.Structure.Truss truss = el as Autodesk.Revit.DB.Structure.Truss;
      Autodesk.Revit.DB.LocationCurve locationCurve = truss.Location as Autodesk.Revit.DB.LocationCurve;
      Autodesk.Revit.DB.Line curveL = locationCurve.Curve as Autodesk.Revit.DB.Line;
      // The whole truss is skipped unless IsUpright accepts its location line against myLine.
      if (!IsUpright(curveL, myLine))
      {
        return;
      }
      double h = curveL.ApproximateLength;
      bool isVType = false;
      bool isZ = false, isX = false, isY = false;
      ResetXorYorZ(ref isZ, ref isX, ref isY);
      // In X mode, the truss model height replaces the location length as the length to match, and
      // the point comes from FindApropriateHeight instead of GetIntersection. Example: a truss
      // with a 20 ft location line and a 4 ft model height matches lines of 4 ft ± 0.0001.
      if (isX)
      {
        Parameter parameterHeight = truss.get_Parameter((Autodesk.Revit.DB.BuiltInParameter.TRUSS_MODEL_HEIGHT));
        h = parameterHeight.AsDouble();
        isVType = true;
      }
      // Only top-level geometry objects are examined; lines nested inside a GeometryInstance are
      // not reached by this loop.
      foreach (Autodesk.Revit.DB.GeometryObject gobj in gElement)
      {
        Autodesk.Revit.DB.Line l = gobj as Autodesk.Revit.DB.Line;
        if (null != l)
        {
          // The tolerance is in Revit internal units (feet).
          if (Math.Abs(l.ApproximateLength - h) <= 0.0001)
          {
            XYZ intersectPoint = null;
            if (!isVType)
            {
              intersectPoint = GetIntersection(l, myLine);
            }
            else
            {
              intersectPoint = FindApropriateHeight(l, myLine);
            }
            // An entry is added only when both a point and a reference exist. Each match becomes
            // its own DimensionedElement holding a single pair.
            if (intersectPoint != null && l.Reference != null)
            {
              DimensionedElement dimEl = new DimensionedElement(el.Id, el.Category.Id);
              dimEl.AddPointAndReference(intersectPoint, l.Reference);
              dimensionElements.Add(dimEl);
            }
          }
        }
        Autodesk.Revit.DB.Solid solid = gobj as Autodesk.Revit.DB.Solid;
      }
      return;
    }
    /// <summary>
    /// Reads the geometry as displayed in the active view rather than at Fine detail. Elements
    /// without a LocationCurve return at once, before any line is examined.
    /// </summary>
    private void GetColumnCenterLines(Element el, ref List<DimensionedElement> dimensionElements, Line myLine)
    {
      Autodesk.Revit.DB.Options opt1 = _uiApp.Application.Create.NewGeometryOptions();
      opt1.IncludeNonVisibleObjects = true;
      opt1.View = _uiApp.ActiveUIDocument.Document.ActiveView;
      opt1.ComputeReferences = true;
      GeometryElement gElement = el.get_Geometry(opt1);

      List<Solid> unionedSolid = new List<Solid>();
      List<Line> referencedLines = new List<Line>();
      List<Edge> myEdges = new List<Edge>();


      Autodesk.Revit.DB.LocationCurve locationCurve = el.Location as Autodesk.Revit.DB.LocationCurve;
      if (locationCurve == null)
      {
        return;
      }
      Autodesk.Revit.DB.Line curveL = locationCurve.Curve as Autodesk.Revit.DB.Line;
      double h = curveL.ApproximateLength;

      foreach (Autodesk.Revit.DB.GeometryObject gobj in gElement)
      {
        Autodesk.Revit.DB.Line l = gobj as Autodesk.Revit.DB.Line;
        if (null != l)
        {
          if (Math.Abs(l.ApproximateLength - h) <= 0.0001)
          {
            XYZ intersectPoint = GetIntersection(l, myLine);
            DimensionedElement dimEl = new DimensionedElement(el.Id, el.Category.Id);
            dimEl.AddPointAndReference(intersectPoint, l.Reference);
            dimensionElements.Add(dimEl);
          }
        }
        Autodesk.Revit.DB.Solid solid = gobj as Autodesk.Revit.DB.Solid;
      }
      return;
    }
    /// <summary>
    /// Runs two passes. The first reads Fine-detail geometry; if it leaves either the reference or
    /// the point null, both are recomputed from the geometry as shown in the active view. pr is
    /// always replaced.
    /// </summary>
    public void GetCenterLines(Element el, Line myLine, ref PointAndReference pr)
    {
      Reference reference = null;
      XYZ intersectPoint = null;
      GetCenterLines(el, myLine, ref reference, ref intersectPoint);
      pr = new PointAndReference(intersectPoint, reference);
      if (pr != null)
      {
        if (pr.ReferenceAPI == null || pr.Point == null)
        {
          GetCenterLinesView(el, myLine, ref reference, ref intersectPoint);
          pr = new PointAndReference(intersectPoint, reference);
        }
      }
    }
    /// <summary>
    /// Collects candidate center lines into possibleCenterLines and sets reference and
    /// intersectPoint from the last candidate seen. It then hands the list, by ref, to
    /// FindCenterLineFromPossibleCenterLines for the final choice.
    /// </summary>
    private void GetCenterLines(Element el, Line myLine, ref Reference reference, ref XYZ intersectPoint)
    {
      Autodesk.Revit.DB.Options opt1 = _uiApp.Application.Create.NewGeometryOptions();
      opt1.IncludeNonVisibleObjects = true;
      opt1.DetailLevel = Autodesk.Revit.DB.ViewDetailLevel.Fine;
      opt1.ComputeReferences = true;
      List<Tuple<Transform, Line>> gElement = LineUtils.GetLinesFromElementGeometry(el, opt1);
      List<Tuple<Transform, Line>> possibleCenterLines = new List<Tuple<Transform, Line>>();

      double h = 0;
      bool isPointBased = false;
      // For point-based elements, h stays 0 and the length test is not used.
      if (el.Location is LocationPoint) { isPointBased = true; }
      else
      {
        Line curveL = LocationUtils.GetLocationCurveLine(el);
        h = curveL.ApproximateLength;
      }

      foreach (Tuple<Transform, Line> gobj in gElement)
      {
        Line lOriginal = gobj.Item2;
        // Item1 maps each line into model coordinates. The length test below uses the
        // untransformed line, while the intersection uses the transformed one.
        Line l = lOriginal.CreateTransformed(gobj.Item1) as Line;
        if (!isPointBased)
        {
          if (Math.Abs(lOriginal.ApproximateLength - h) <= 0.0001)
          {
            XYZ local_intersectPoint = GetIntersection(l, myLine);
            // Every matching line overwrites the result, so the last match wins unless the final
            // selection changes it.
            intersectPoint = local_intersectPoint;
            reference = lOriginal.Reference;
            possibleCenterLines.Add(gobj);
            // When the lines are perpendicular but GetIntersection found nothing, the start of
            // myLine is projected onto the candidate instead.
            if (LineUtils.IsLinesPerpendicular(l, myLine))
            {
              if (intersectPoint == null)
                intersectPoint = ProjectionUtils.GetPointProjected(l, CurveUtils.GetEndPoint(myLine, 0));
            }
          }
        }
        else
        {
          LocationPoint locP = el.Location as LocationPoint;
          // Projects the start of each transformed geometry line onto myLine. Any line with a
          // projection becomes a candidate, and reference ends up as that of the last line looped
          // over, whether or not it projected.
          var intersectionP = myLine.Project(CurveUtils.GetEndPoint(l, 0));
          if (intersectionP != null)
          {
            possibleCenterLines.Add(gobj);
            intersectPoint = intersectionP.XYZPoint;
          }
          reference = lOriginal.Reference;
        }
      }

      FindCenterLineFromPossibleCenterLines(possibleCenterLines, myLine, ref reference, ref intersectPoint);
    }
    /// <summary>
    /// Same search as the Fine-detail pass, but on active-view geometry. Only lines carrying a
    /// Reference count, and curve-based elements skip the length test, so every referenced line
    /// becomes a candidate.
    /// </summary>
    private void GetCenterLinesView(Element el, Line myLine, ref Reference reference, ref XYZ intersectPoint)
    {

      Autodesk.Revit.DB.Options opt1 = _uiApp.Application.Create.NewGeometryOptions();
      opt1.IncludeNonVisibleObjects = true;
      opt1.View = _uiApp.ActiveUIDocument.Document.ActiveView;
      opt1.ComputeReferences = true;
      List<Tuple<Transform, Line>> gElement = LineUtils.GetLinesFromElementGeometry(el, opt1);
      List<Tuple<Transform, Line>> possibleCenterLines = new List<Tuple<Transform, Line>>();

      double h = 0;
      bool isPointBased = false;
      if (el.Location is LocationPoint) { isPointBased = true; }
      else
      {
        Line curveL = LocationUtils.GetLocationCurveLine(el);
        h = curveL.ApproximateLength;
      }

      foreach (Tuple<Transform, Line> gobj in gElement)
      {
        Line lOriginal = gobj.Item2;
        Line l = lOriginal.CreateTransformed(gobj.Item1) as Line;
        if (null != lOriginal)
        {
          if (lOriginal.Reference != null)
          {
            if (!isPointBased)
            {
              XYZ local_intersectPoint = GetIntersection(l, myLine);
              intersectPoint = local_intersectPoint;
              reference = lOriginal.Reference;
              possibleCenterLines.Add(gobj);
              if (LineUtils.IsLinesPerpendicular(l, myLine))
              {
                if (intersectPoint == null)
                  intersectPoint = ProjectionUtils.GetPointProjected(l, CurveUtils.GetEndPoint(myLine, 0));
              }
            }
            else
            {
              LocationPoint locP = el.Location as LocationPoint;
              // Unlike the Fine-detail pass, this projects myLine's start onto the geometry line,
              // not the reverse.
              var intersectionP = l.Project(CurveUtils.GetEndPoint(myLine, 0));
              if (intersectionP != null)
              {
                possibleCenterLines.Add(gobj);
                intersectPoint = intersectionP.XYZPoint;
              }
              reference = lOriginal.Reference;
            }
          }
        }
      }

      FindCenterLineFromPossibleCenterLines(possibleCenterLines, myLine, ref reference, ref intersectPoint);
    }
    /// <summary>
    /// oGeometryElement is in the instance's local coordinates, and t maps local to model. Results
    /// are mapped back to model space through t before they are stored.
    /// </summary>
    private void GetCenterLinesInInstance(GeometryElement oGeometryElement, Element el, Line myLine, ref Reference reference, ref XYZ intersectPoint, Transform t)
    {
      bool isPointBased = false;
      Autodesk.Revit.DB.LocationCurve curveLocation = null;
      Autodesk.Revit.DB.Line curveL = null;
      if (el.Location is LocationPoint) { isPointBased = true; }
      else
      {
        curveLocation = el.Location as Autodesk.Revit.DB.LocationCurve;
        curveL = curveLocation.Curve as Autodesk.Revit.DB.Line;
      }
      List<Line> lines = new List<Line>();
      double h = 0;
      if (!isPointBased) { h = curveL.ApproximateLength; }




      if ((oGeometryElement != null))
      {
        foreach (GeometryObject geomObj in oGeometryElement)
        {
          if ((geomObj is Line))
          {
            Line line = geomObj as Line;
            if (!isPointBased)
            {
              if (Math.Abs(line.ApproximateLength - h) <= 0.0001)
              {
                // myLine is moved into local space with t.Inverse for the intersection, and a
                // found point is mapped back with t.OfPoint.
                XYZ local_intersectPoint = GetIntersection(line, myLine.CreateTransformed(t.Inverse) as Line);
                intersectPoint = local_intersectPoint != null ? t.OfPoint(local_intersectPoint) : null;
                reference = line.Reference;
              }
            }
            else
            {
              LocationPoint locP = el.Location as LocationPoint;
              var intersectionP = line.Project(t.Inverse.OfPoint(CurveUtils.GetEndPoint(myLine, 0)));
              if (intersectionP != null)
              {
                intersectPoint = t.OfPoint(intersectionP.XYZPoint);
                XYZ myLineEnd1 = CurveUtils.GetEndPoint(line, 0);
                XYZ myLineEnd2 = CurveUtils.GetEndPoint(line, 1);
                XYZ confirmEnd1 = CurveUtils.GetEndPoint(myLine, 0);
                XYZ confirmEnd2 = CurveUtils.GetEndPoint(myLine, 1);

                XYZ myLineEnd1Transformed = t.OfPoint(myLineEnd1);
                XYZ myLineEnd2Transformed = t.OfPoint(myLineEnd2);
                Line transformedLine = LineUtils.NewLineBound(myLineEnd1Transformed, myLineEnd2Transformed);
                // For point-based elements, a line is kept for the final choice only if IsUpright
                // accepts it against myLine once mapped to model space.
                if (IsUpright(myLine, transformedLine))
                {
                  lines.Add(line);
                }
              }
              reference = line.Reference;
            }
          }
        }
        // A single kept line is used directly. With more than one, they are sorted by start Y if
        // the first two starts share X within 0.0001, otherwise by start X, and only exactly three
        // gives an answer.
        if (lines.Count != 0)
        {
          if (lines.Count == 1)
          {
            reference = lines[0].Reference;
            var intersectionP = lines[0].Project(t.Inverse.OfPoint(CurveUtils.GetEndPoint(myLine, 0)));
            if (intersectionP != null)
            {
              intersectPoint = t.OfPoint(intersectionP.XYZPoint);
            }
          }
          else
          {
            XYZ line1End1 = CurveUtils.GetEndPoint(lines[0], 0);
            XYZ line2End1 = CurveUtils.GetEndPoint(lines[1], 0);

            XYZ armatureEnd1 = t.OfPoint(CurveUtils.GetEndPoint(lines[0], 0));
            XYZ armatureEnd2 = t.OfPoint(CurveUtils.GetEndPoint(lines[0], 1));

            if (Math.Abs(line1End1.X - line2End1.X) < 0.0001)
            {
              lines = (lines.OrderBy(x => (CurveUtils.GetEndPoint(x, 0)).Y)).ToList();
            }
            else
            {
              lines = (lines.OrderBy(x => (CurveUtils.GetEndPoint(x, 0)).X)).ToList();
            }

            // Example: three lines with starts at X 0 and Y 0.0, 0.5 and 1.0 sort by Y, and the
            // middle one at Y 0.5 is chosen. With two, or four or more, the values from the loop
            // stand.
            if (lines.Count == 3) //center line identified
            {
              reference = lines[1].Reference;
              var intersectionP = lines[1].Project(t.Inverse.OfPoint(CurveUtils.GetEndPoint(myLine, 0)));
              if (intersectionP != null)
              {
                intersectPoint = t.OfPoint(intersectionP.XYZPoint);
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Chooses among candidate lines in the same way: one line is used as is, and of exactly three
    /// sorted lines the middle one is taken. Any other count leaves reference and intersectPoint
    /// unchanged.
    /// </summary>
    public void FindCenterLineFromPossibleCenterLines(List<Line> possibleCenterLines, Line myLine, Transform t, ref Reference reference, ref XYZ intersectPoint)
    {
      if (possibleCenterLines.Count != 0)
      {
        if (possibleCenterLines.Count == 1)
        {
          reference = possibleCenterLines[0].Reference;
          // Projects myLine's start as given onto the candidate, then maps the projected point
          // through t.
          var intersectionP = possibleCenterLines[0].Project(CurveUtils.GetEndPoint(myLine, 0));
          if (intersectionP != null)
          {
            intersectPoint = t.OfPoint(intersectionP.XYZPoint);
          }
        }
        else
        {
          XYZ line1End1 = CurveUtils.GetEndPoint(possibleCenterLines[0], 0);
          XYZ line2End1 = CurveUtils.GetEndPoint(possibleCenterLines[1], 0);

          XYZ armatureEnd1 = t.OfPoint(CurveUtils.GetEndPoint(possibleCenterLines[0], 0));
          XYZ armatureEnd2 = t.OfPoint(CurveUtils.GetEndPoint(possibleCenterLines[0], 1));

          if (Math.Abs(line1End1.X - line2End1.X) < 0.0001)
          {
            possibleCenterLines = (possibleCenterLines.OrderBy(x => (CurveUtils.GetEndPoint(x, 0)).Y)).ToList();
          }
          else
          {
            possibleCenterLines = (possibleCenterLines.OrderBy(x => (CurveUtils.GetEndPoint(x, 0)).X)).ToList();
          }

          if (possibleCenterLines.Count == 3) //center line identified
          {
            reference = possibleCenterLines[1].Reference;
            var intersectionP = possibleCenterLines[1].Project(CurveUtils.GetEndPoint(myLine, 0));
            if (intersectionP != null)
            {
              intersectPoint = t.OfPoint(intersectionP.XYZPoint);
            }
          }
        }
      }
    }
  }
}
