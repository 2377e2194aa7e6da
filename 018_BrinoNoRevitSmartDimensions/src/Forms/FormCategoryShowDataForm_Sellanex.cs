/*
 * Places three parallel continuous dimension strings across a run of walls in the active Revit
 * view. Both insert methods build three reference sets from the sorted dimensioned elements: wall
 * center references filtered to wall elements, an outer set of wall-end references plus grid-line
 * ends, and an inner set of the wall-end references alone. They read the form's shared fields
 * multipleWallList, lastMasterWall, pickedDimensionPoint, pickedSideOrientation and _uiApp, and
 * may write the picked point and orientation back into them. A temporary dimension, created and
 * deleted in its own transaction, supplies the dimension type's text size, which sets the spacing
 * between strings. A second transaction then creates all three strings, and the XML variant does
 * this only after its settings file deserializes to a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Geometry;
using BrinoNo.ElementUtils;
using BrinoNo.Utilities;
using BrinoNo.Revit.UnitUtilities;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
  public partial class FormCategoryShowDataForm : System.Windows.Forms.Form
  {
    //multi wall with gap lines
    private void InsertDimenisonForMultipleWallsSeparatedMultiLines(List<DimensionedElement> sortedDimensionElements, List<DimensionedElement> wallEndsForGridLine)
    {
      ReferenceArray refArrayCenterRefOnly = CollectWallReferencesFromReferenceList(sortedDimensionElements);

      ReferenceArray centralRefArray = RemoveWallNotCenterLinesOutsideReferenceDuplicates(sortedDimensionElements);
      centralRefArray = RemoveCenterLineReferencesDuplicates(sortedDimensionElements);
      // Drops any reference whose element is not a wall, so the center string measures walls only.
      centralRefArray = FilterOnlyWalls(centralRefArray);

      ReferenceArray refArray3OutsideLine = new ReferenceArray();

      List<DimensionedElement> wallEndsWithSideWallRef = new List<DimensionedElement>();
      // Both lists receive the same wall-end elements, but only the side list later gets the
      // grid-line ends, so the inner string always holds a subset of the outer one.
      List<DimensionedElement> wallEndsWithInnerWallRelevantRef = new List<DimensionedElement>();

      ReferenceArray refArray1WallInner = new ReferenceArray();
      // multipleWallList must hold at least one wall, because First throws on an empty list; with
      // exactly one wall lastWall stays null and the single-wall branch runs.
      Wall firstWall = multipleWallList.First<Wall>();
      Wall lastWall = null;
      if (multipleWallList.Count > 1)
      {
        lastWall = multipleWallList.Last<Wall>();
      }

      List<List<DimensionedElement>> wallEndsAux = new List<List<DimensionedElement>>();

      if (lastWall != null)
      {
        // The center references were already collected above, so if this call replaces
        // sortedDimensionElements through ref, they are not affected.
        wallEndsAux = GetFirstAndLastWallEnds(firstWall, lastWall, ref sortedDimensionElements);

        foreach (var item in wallEndsAux)
        {
          foreach (var element in item)
          {
            wallEndsWithSideWallRef.Add(element);
            wallEndsWithInnerWallRelevantRef.Add(element);
          }
        }
      }
      else
      {
        List<DimensionedElement> aux = GetWallEndsOrJoinedWallBothRef(firstWall);

        // A null result leaves both end lists empty for a single wall; only grid-line ends can
        // then reach the outer string.
        if (aux != null)
        {
          foreach (var item in aux)
          {
            wallEndsWithSideWallRef.Add(item);
            wallEndsWithInnerWallRelevantRef.Add(item);
          }
        }
      }

      // Grid-line ends extend the outer string alone, which makes it run out to the grid lines
      // while the inner string stops at the walls.
      foreach (var item in wallEndsForGridLine)
      {
        wallEndsWithSideWallRef.Add(item);
      }

      refArray3OutsideLine = CollectAllReferencesFromDimensionListNoFilter(wallEndsWithSideWallRef);
      refArray1WallInner = CollectAllReferencesFromDimensionListNoFilter(wallEndsWithInnerWallRelevantRef);

      // lastMasterWall must have a straight location line; for any other curve the as cast gives
      // null and the end points below cannot be read.
      LocationCurve lc = lastMasterWall.Location as LocationCurve;
      Line l = lc.Curve as Line;

      XYZ start = l.GetEndPoint(0);
      XYZ end = l.GetEndPoint(1);

      View view = _uiApp.ActiveUIDocument.Document.ActiveView;

      Line line = null;
      if (pickedDimensionPoint != null)
      {
        line = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
      }
      else
      {
        // Without a picked point the midpoint of the wall line is used, e.g. ends (0,0,0) and
        // (10,0,0) give (5,0,0); it is stored in the field, so later steps and calls see it as
        // picked.
        pickedDimensionPoint = (start + end) / 2;
        line = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
        // The wall's Orientation then decides which side the extra strings are pushed toward.
        pickedSideOrientation = lastMasterWall.Orientation;
      }

      double factor = 0;
      if (line != null)
      {
        //measureing the nominal distance between center wall line and dimension line for the insert
        Transaction t1 = new Transaction(_uiApp.ActiveUIDocument.Document, "dim");
        try
        {
          t1.Start();
          // This dimension exists only to reveal the text size of the type that NewDimension
          // assigns; it is deleted before the commit, so nothing stays in the model.
          Dimension temp = _uiApp.ActiveUIDocument.Document.Create.NewDimension(view, l, centralRefArray);
          if (temp != null)
          {
            DimensionType dimType = temp.DimensionType;
            Parameter p = dimType.GetParameter(BuiltInParameter.TEXT_SIZE);
            // TEXT_SIZE is read in internal feet; if any step throws, the rollback leaves factor
            // at 0 and all three strings fall on the same line.
            factor = p.AsDouble();
          }
          _uiApp.ActiveUIDocument.Document.DeleteElement(temp);
          t1.Commit();
        }
        catch (Exception ex)
        {
          t1.RollBack();
        }
      }
      // Text size is in internal feet and is scaled by the view scale. For example, a text size
      // of 0.0082 ft (about 2.5 mm) becomes a spacing of 0.82 ft between strings at 1:100.
      factor = factor * view.Scale;

      //redrawing dim line
      if (pickedDimensionPoint != null)
      {
        line = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
      }
      else
      {
        pickedDimensionPoint = (start + end) / 2;
        line = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
        pickedSideOrientation = new XYZ();
      }

      // The base string sits on the line through the picked point, perpendicular to the wall
      // center line.
      XYZ lineStart = line.GetEndPoint(0);
      XYZ lineEnd = line.GetEndPoint(1);

      // Each string is shifted along the side orientation by multiples of the spacing, e.g.
      // orientation (0,1,0) with factor 0.82 puts the outer string 0.82 ft and the inner string
      // 1.64 ft from the base line.
      XYZ lineSeparate1Start = lineStart + pickedSideOrientation * factor;
      XYZ lineSeparate1End = lineEnd + pickedSideOrientation * factor;

      XYZ lineSeparate2Start = lineStart + pickedSideOrientation * 2 * factor;
      XYZ lineSeparate2End = lineEnd + pickedSideOrientation * 2 * factor;

      Line dimLine = LineUtils.NewLineBound(lineStart, lineEnd);
      Line dimLine1 = LineUtils.NewLineBound(lineSeparate1Start, lineSeparate1End);
      Line dimLine2 = LineUtils.NewLineBound(lineSeparate2Start, lineSeparate2End);


      Transaction t = new Transaction(_uiApp.ActiveUIDocument.Document, "dim");
      try
      {
        t.Start();
        // Each string is created only when its array holds references, so an empty set skips that
        // string without blocking the other two.
        if (centralRefArray.Size != 0)
        {
          Dimension dim = _uiApp.ActiveUIDocument.Document.Create.NewDimension(view, dimLine, centralRefArray);
          // Each new dimension gets the continuous line style before the commit, inside the same
          // transaction.
          SetConiniousLineStyle(dim);
        }
        if (refArray3OutsideLine.Size != 0)
        {
          Dimension dim1 = _uiApp.ActiveUIDocument.Document.Create.NewDimension(view, dimLine1, refArray3OutsideLine);
          SetConiniousLineStyle(dim1);
        }
        if (refArray1WallInner.Size != 0)
        {
          Dimension dim2 = _uiApp.ActiveUIDocument.Document.Create.NewDimension(view, dimLine2, refArray1WallInner);
          SetConiniousLineStyle(dim2);
        }

        t.Commit();
      }
      catch (Exception ex)
      {
        t.Commit();
        return;
      }
    }

    /// <summary>
    /// Runs the same three-string placement as the method above, but only when
    /// PreselectedWallsDimensioningSettings.Xml deserializes to a list of DimensionLineSettings;
    /// otherwise it returns before touching the document.
    /// </summary>
    private void InsertDimenisonForMultipleWallsSeparatedMultiLinesFromXML(List<DimensionedElement> sortedDimensionElements, List<DimensionedElement> wallEndsForGridLine)
    {
      var resultListObject = AppDomainUtils.ApplicationData.DeserializeXml(typeof(List<DimensionLineSettings>), "PreselectedWallsDimensioningSettings.Xml", true);
      // The as cast turns both a failed read and a result of another type into null, which ends
      // the method at the check below.
      List<DimensionLineSettings> res = resultListObject as List<DimensionLineSettings>;

      if (res == null)
      {
        return;
      }
      else
      {
        ReferenceArray refArrayCenterRefOnly = CollectWallReferencesFromReferenceList(sortedDimensionElements);

        ReferenceArray centralRefArray = RemoveWallNotCenterLinesOutsideReferenceDuplicates(sortedDimensionElements);
        centralRefArray = RemoveCenterLineReferencesDuplicates(sortedDimensionElements);
        centralRefArray = FilterOnlyWalls(centralRefArray);

        ReferenceArray refArray3OutsideLine = new ReferenceArray();

        List<DimensionedElement> wallEndsWithSideWallRef = new List<DimensionedElement>();
        List<DimensionedElement> wallEndsWithInnerWallRelevantRef = new List<DimensionedElement>();

        ReferenceArray refArray1WallInner = new ReferenceArray();
        // As above, an empty multipleWallList makes First throw before any transaction starts.
        Wall firstWall = multipleWallList.First<Wall>();
        Wall lastWall = null;
        if (multipleWallList.Count > 1)
        {
          lastWall = multipleWallList.Last<Wall>();
        }

        List<List<DimensionedElement>> wallEndsAux = new List<List<DimensionedElement>>();

        if (lastWall != null)
        {
          wallEndsAux = GetFirstAndLastWallEnds(firstWall, lastWall, ref sortedDimensionElements);

          foreach (var item in wallEndsAux)
          {
            foreach (var element in item)
            {
              wallEndsWithSideWallRef.Add(element);
              wallEndsWithInnerWallRelevantRef.Add(element);
            }
          }
        }
        else
        {
          List<DimensionedElement> aux = GetWallEndsOrJoinedWallBothRef(firstWall);

          if (aux != null)
          {
            foreach (var item in aux)
            {
              wallEndsWithSideWallRef.Add(item);
              wallEndsWithInnerWallRelevantRef.Add(item);
            }
          }
        }

        foreach (var item in wallEndsForGridLine)
        {
          wallEndsWithSideWallRef.Add(item);
        }

        refArray3OutsideLine = CollectAllReferencesFromDimensionListNoFilter(wallEndsWithSideWallRef);
        refArray1WallInner = CollectAllReferencesFromDimensionListNoFilter(wallEndsWithInnerWallRelevantRef);

        LocationCurve lc = lastMasterWall.Location as LocationCurve;
        Line l = lc.Curve as Line;

        XYZ start = l.GetEndPoint(0);
        XYZ end = l.GetEndPoint(1);

        View view = _uiApp.ActiveUIDocument.Document.ActiveView;

        Line line = null;
        if (pickedDimensionPoint != null)
        {
          line = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
        }
        else
        {
          pickedDimensionPoint = (start + end) / 2;
          line = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
          // Same default as in the first method: the midpoint of the wall line becomes the stored
          // picked point, facing the wall's Orientation.
          pickedSideOrientation = lastMasterWall.Orientation;
        }

        double factor = 0;
        if (line != null)
        {
          //measureing the nominal distance between center wall line and dimension line for the insert
          Transaction t1 = new Transaction(_uiApp.ActiveUIDocument.Document, "dim");
          try
          {
            t1.Start();
            // Same temporary dimension: created only to read its type's text size and removed
            // before the commit.
            Dimension temp = _uiApp.ActiveUIDocument.Document.Create.NewDimension(view, l, centralRefArray);
            if (temp != null)
            {
              DimensionType dimType = temp.DimensionType;
              Parameter p = dimType.GetParameter(BuiltInParameter.TEXT_SIZE);
              factor = p.AsDouble();
            }
            _uiApp.ActiveUIDocument.Document.DeleteElement(temp);
            t1.Commit();
          }
          catch (Exception ex)
          {
            t1.RollBack();
          }
        }
        // The text size in feet times the view scale gives the model-space gap between strings,
        // e.g. at scale 50 a size of 0.01 ft yields 0.5 ft.
        factor = factor * view.Scale;

        //redrawing dim line
        if (pickedDimensionPoint != null)
        {
          line = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
        }
        else
        {
          pickedDimensionPoint = (start + end) / 2;
          line = GetLinePerpedicularToWallCenterLine(pickedDimensionPoint, lastMasterWall);
          pickedSideOrientation = new XYZ();
        }

        XYZ lineStart = line.GetEndPoint(0);
        XYZ lineEnd = line.GetEndPoint(1);

        // Offsets of one and two spacings along the side orientation keep the three strings
        // parallel and evenly spaced.
        XYZ lineSeparate1Start = lineStart + pickedSideOrientation * factor;
        XYZ lineSeparate1End = lineEnd + pickedSideOrientation * factor;

        XYZ lineSeparate2Start = lineStart + pickedSideOrientation * 2 * factor;
        XYZ lineSeparate2End = lineEnd + pickedSideOrientation * 2 * factor;

        Line dimLine = LineUtils.NewLineBound(lineStart, lineEnd);
        Line dimLine1 = LineUtils.NewLineBound(lineSeparate1Start, lineSeparate1End);
        Line dimLine2 = LineUtils.NewLineBound(lineSeparate2Start, lineSeparate2End);


        Transaction t = new Transaction(_uiApp.ActiveUIDocument.Document, "dim");
        try
        {
          t.Start();
          // Each empty reference array is skipped on its own, so the other strings are still
          // placed.
          if (centralRefArray.Size != 0)
          {
            Dimension dim = _uiApp.ActiveUIDocument.Document.Create.NewDimension(view, dimLine, centralRefArray);
            SetConiniousLineStyle(dim);
          }
          if (refArray3OutsideLine.Size != 0)
          {
            Dimension dim1 = _uiApp.ActiveUIDocument.Document.Create.NewDimension(view, dimLine1, refArray3OutsideLine);
            SetConiniousLineStyle(dim1);
          }
          if (refArray1WallInner.Size != 0)
          {
            Dimension dim2 = _uiApp.ActiveUIDocument.Document.Create.NewDimension(view, dimLine2, refArray1WallInner);
            SetConiniousLineStyle(dim2);
          }

          t.Commit();
        }
        catch (Exception ex)
        {
          t.Commit();
          return;
        }
      }
    }
    /// <summary>
    /// Builds a new array holding, in their original order, only the references whose element
    /// resolves and belongs to the Walls category; the input array is left as it was.
    /// </summary>
    private ReferenceArray FilterOnlyWalls(ReferenceArray wallsReferenceArray)
    {
      ReferenceArray filteredReferenceArray = new ReferenceArray();

      foreach (Reference item in wallsReferenceArray)
      {
        // References that resolve to no element are dropped here, before their category is read.
        if (GetElementFromReference(item, _uiApp) != null)
        {
          // The category id is compared as an integer with the OST_Walls enum value cast to int.
          if (GetElementFromReference(item, _uiApp).Category.Id.IntegerValue == (int)BuiltInCategory.OST_Walls)
          {
            filteredReferenceArray.Append(item);
          }
        }
      }

      return filteredReferenceArray;
    }
  }
}
