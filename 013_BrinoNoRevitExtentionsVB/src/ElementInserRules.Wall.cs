/*
 * Places new family instances along a wall, next to the family instance that each data row
 * resolves to, and hosts them on a face, wall, point, line or ceiling. InsetElements2Wall reads
 * the rows and finds each instance's host wall and room or space. It picks the room boundary line
 * beside the instance, builds a layout line around the instance and gets insertion points from
 * GetPointsOnLine_new. Each point goes to the insert method for the chosen host type.
 * SetParameterChanger then copies phase, offset and related parameters from the source instance
 * onto the new one and records the pair. One ParameterChanger is shared by every row, and any
 * failure skips only its own row or point.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Electrical;
using Microsoft.VisualBasic.CompilerServices;

using BrinoNo.ElementUtils;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.Geometry;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.Revit.Extentions.InsertElements.ByCategory;
using BrinoNo.Revit.Extentions.InsertElements.InsertElements;
using static BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;

using BrinoNo.Utilities;
using Ac;

using Justification = BrinoNo.Revit.Extentions.InsertElements.InsertElements.Justification;
using LayoutRule = BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule;


namespace BrinoNo.Revit.Extentions.VB
{
    #region "public class "

    public partial class ElementInserRules : InsertElements.InsertElements.ElementInserRules
    {

        #region "methods "

        /// <summary>
        /// HorizontalOffset widens the layout on both sides of the source instance. number and
        /// distance set how many points are placed and how far apart, and _layoutDirection sets
        /// which way along the boundary the layout runs. New instances are added to oElementSet.
        /// </summary>
        private void InsetElements2Wall(UIApplication uiApp, ref InsertedElementData oElementSet, FamilySymbol oFamilySymbol, double HorizontalOffset, double elevation, double offset, Justification _justification, HostType hostType, LayoutRule _layoutRule, int number, double distance, LayoutDirection _layoutDirection)
        {
            List<DataRow> rows = null;
            // Built once from _relatedElements1 and passed by ref to every SetParameterChanger
            // call, so all rows share this single changer.
            ParameterChanger parameterChanger = new ParameterChanger(_relatedElements1, flag: true);

            try
            {
                // The symbol must belong to the active UI document. Otherwise a message is shown
                // and nothing is inserted.
                if (!DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document))
                {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }
                    
                // A null result ends the whole method, not just one row.
                rows = GetRows();
                if (rows == null)
                    return;
            }
            catch (Exception ex)
            {
                // VB-style handling: the exception is stored in the VB error state and cleared at
                // once, so it is discarded and the method returns quietly.
                ProjectData.SetProjectError(ex);
                Exception exception = ex;
                ProjectData.ClearProjectError();
                return;
            }
            // Each row has its own try block, so a failed cast or lookup skips that row and the
            // loop goes on.
            int lastRow = rows.Count - 1;
            for (int i = 0; i <= lastRow; i++)
            {
                try
                {
                    DataRow _dataRow = rows[i];
                    Element element = GetElement(uiApp, _dataRow, false);
                    if (element == null)
                        continue;
                    // This is a direct cast, so an element that is not a FamilyInstance throws,
                    // and the row is skipped by the catch below.
                    FamilyInstance familyInstance = (FamilyInstance)element;
                    if (familyInstance == null || familyInstance.Location == null)
                        continue;
                   
                    ElementInfoCS elementInfoCS = new ElementInfoCS(familyInstance, true);
                  
                    if(elementInfoCS == null)
                        continue;
                    // The non-short-circuit | evaluates both sides. A missing level or a missing
                    // host both skip the row.
                    if (elementInfoCS.LevelObject == null | elementInfoCS.HostElement == null)
                    {
                        continue;
                    }
                    // A host that is not a Wall makes this cast throw, which skips the row.
                    Wall wall = (Wall)elementInfoCS.HostElement;
                    XYZ instancePoint = LocationUtils.GetLocationPointPoint(familyInstance);
                    SpatialElement spatialElement = ElementInfoCS.GetSpatialElement(elementInfoCS, false);
                    if (spatialElement == null)
                        continue;
                    XYZ spatialPoint = LocationUtils.GetLocationPointPoint(spatialElement);
                    FamilyInstance newInstance = null;

                    // Keeps the instance's X and Y but takes Z from the room or space point. The
                    // layout is therefore built at the spatial element's level height, not at the
                    // instance's own height.
                    XYZ roomLevelPoint = new XYZ(instancePoint.X, instancePoint.Y, (spatialElement.Location as LocationPoint).Point.Z);
                    Line boundaryLine = null;
                    List<Curve> boundaryCurves = RoomWalls.GetBoundaryCurves(spatialElement, wall);
                    if (boundaryCurves == null)
                    {
                        continue;
                    }

                    if (boundaryCurves.Count == 0)
                        continue;
                    // Each boundary curve is cast to Line by the foreach. A non-line segment
                    // throws here and skips the whole row.
                    foreach (Line item in boundaryCurves)
                    {
                        // Projects the instance point onto the boundary line and measures from the
                        // room-level point. The first line closer than the wall thickness is taken
                        // as the face beside the instance.
                        double distanceToBoundary = roomLevelPoint.DistanceTo(ProjectionUtils.GetPointProjected(item, instancePoint));
                        if (distanceToBoundary < wall.Width)
                        {
                            boundaryLine = item;
                            break;
                        }
                    }
                    // The row is skipped if no boundary segment lies within one wall width.
                    if (boundaryLine == null)
                        continue;

                    Justification justification = _justification;
                    LayoutRule layoutRule = _layoutRule;
                    int count = number;
                    double widthLength = 0;
                    double heightLength = 0;
                    // The source instance's size is read by ref. Only heightLength is used below,
                    // as the extent of the instance along the boundary.
                    RoomWalls.GetWidthAndHeight(familyInstance, ref heightLength, ref widthLength);

                    XYZ direction = null;
                    XYZ forward = null;
                    XYZ backward = null;
                    XYZ lineStart = null;
                    XYZ lineEnd = null;
                    lineStart = new XYZ(CurveUtils.GetEndPoint(boundaryLine, 0).X, CurveUtils.GetEndPoint(boundaryLine, 0).Y, CurveUtils.GetEndPoint(boundaryLine, 0).Z);
                    lineEnd = new XYZ(CurveUtils.GetEndPoint(boundaryLine, 1).X, CurveUtils.GetEndPoint(boundaryLine, 1).Y, CurveUtils.GetEndPoint(boundaryLine, 1).Z);
                    // Unit vector along the boundary line, from end 0 toward end 1. Forward and
                    // backward are the two ways along the wall.
                    direction = (lineEnd - lineStart).Normalize();
                    forward = direction;
                    backward = direction * -1.0;
                    // pointA and pointB sit half the instance length plus HorizontalOffset on each
                    // side of the instance. For example, heightLength 2 and HorizontalOffset 0.5
                    // put each point 1.5 away, so span becomes 3.
                    XYZ pointA = roomLevelPoint + forward * (heightLength / 2.0 + HorizontalOffset);
                    XYZ pointB = roomLevelPoint + backward * (heightLength / 2.0 + HorizontalOffset);
                    // When the half length plus offset is about zero, A and B meet. The layout
                    // then collapses to a single centred point.
                    if (Math.Abs(pointA.DistanceTo(pointB)) < 0.001)
                    {
                        justification = Justification.Equally;
                        layoutRule = LayoutRule.Single_Row;
                        count = 1;
                    }
                    XYZ startPoint = new XYZ(pointA.X, pointA.Y, pointA.Z);
                    XYZ endPoint = new XYZ(pointB.X, pointB.Y, pointB.Z);
                    double span = startPoint.DistanceTo(endPoint);
                    XYZ firstPoint = null;
                    // Chooses where the layout starts. Left and Middle start at pointA and Right
                    // at pointB. Equally uses the midpoint of A and B, which is the instance
                    // position, or pointA when they coincide. Any other value leaves firstPoint
                    // null, and the row is skipped.
                    switch (justification)
                    {
                        case Justification.Middle:
                        case Justification.Left:
                            {
                                firstPoint = startPoint;
                                break;
                            }
                        case Justification.Right:
                            firstPoint = endPoint;
                            break;
                        case Justification.Equally:
                            if (Math.Abs(startPoint.DistanceTo(endPoint)) < 0.001)
                                firstPoint = startPoint;
                            else
                            {
                                Line spanLine = LineUtils.NewLineBound(startPoint, endPoint);
                                firstPoint = CurveUtils.GetMiddlePointOfCurve(spanLine);
                            }
                            break;
                    }
                    if (firstPoint == null)
                        continue;
                    // SameWay reverses the run direction so that it points toward pointB.
                    // OppositeWay keeps it pointing past pointA.
                    if (_layoutDirection == LayoutDirection.SameWay)
                        forward *= -1.0;

                    // With the example span of 3 and Left justification, SameWay gives lastPoint
                    // equal to pointB, covering A to B. OppositeWay runs 3 further beyond pointA.
                    XYZ lastPoint = firstPoint + forward * (span);
                    
                    // Middle ignores the computed end and always uses the full A to B segment.
                    if (justification == Justification.Middle)
                    {
                        firstPoint = startPoint;
                        lastPoint = endPoint;
                    }
                    // Only the Single_Row rule turns on changeOffset for the point generator.
                    bool changeOffset = false;
                    if (layoutRule == LayoutRule.Single_Row)
                        changeOffset = true;
                    Line layoutLine = null;

                    // A zero-length segment cannot form a bound line, so a 0.5-long stub along the
                    // run direction is used instead.
                    if (firstPoint.DistanceTo(lastPoint) < 0.001)
                    {
                        layoutLine = LineUtils.NewLineBound(firstPoint, firstPoint + forward * 0.5);
                    }
                    else
                    {
                        layoutLine = LineUtils.NewLineBound(firstPoint, lastPoint);
                    }

                    List<XYZ> points = null;

                    // With Middle, SameWay asks for Middle spacing and OppositeWay asks for
                    // Equally. Any other layout direction leaves points null, and the row is
                    // skipped. The extension values returned by ref are not used afterwards.
                    if (justification == Justification.Middle)
                    {
                        if (_layoutDirection == LayoutDirection.SameWay)
                        {
                            double startExtension = 0;
                            double endExtension = 0;
                            InsertElements.InsertElements.SEExtensionOption extensionOption = InsertElements.InsertElements.SEExtensionOption.None;
                            points = GetPointsOnLine_new(layoutLine, 0, 0, changeOffset, count, distance
                                , Justification.Middle, ref startExtension, ref endExtension
                                , ref extensionOption);
                        }
                        else if (_layoutDirection == LayoutDirection.OppositeWay)
                        {
                            double startExtension = 0;
                            double endExtension = 0;
                            InsertElements.InsertElements.SEExtensionOption extensionOption = InsertElements.InsertElements.SEExtensionOption.None;
                            points = GetPointsOnLine_new(layoutLine, 0, 0, changeOffset, count,
                                distance
                                , Justification.Equally
                                , ref startExtension, ref endExtension
                                , ref extensionOption);
                        }
                    }
                    else
                    {
                        // Every justification except Middle is laid out as Left. Right and Equally
                        // differ only in the start point chosen above.
                        double startExtension = 0;
                        double endExtension = 0;
                        InsertElements.InsertElements.SEExtensionOption extensionOption = InsertElements.InsertElements.SEExtensionOption.None;
                        points = GetPointsOnLine_new(layoutLine, 0, 0, changeOffset, count, distance
                            , Justification.Left
                            , ref startExtension, ref endExtension
                            , ref extensionOption);
                    }


                    if (points == null)
                        continue;
                    int lastIndex = points.Count - 1;
                    // Each point has its own try block, so one failed insertion does not stop the
                    // others for the same row.
                    for (int j = 0; j <= lastIndex; j++)
                    {
                        try
                        {
                            // Any host type other than Face, Wall, Point or Line falls through to
                            // the ceiling insertion.
                            if (hostType == HostType.Face)
                            {

                                InsetElementFace(uiApp, oFamilySymbol, wall
                                    , points[j],
                                     spatialElement, elevation, boundaryLine, ref newInstance);

                            }
                            else if (hostType == HostType.Wall)
                            {
                                InsetElementWall(uiApp, oFamilySymbol, wall, points[j],
                                    spatialPoint, elevation, boundaryLine, LevelUtils.Level(familyInstance), 
                                    ref newInstance, spatialElement);
                            }
                            else if (hostType == HostType.Point)
                            {
                                InsetElementPoint(uiApp, oFamilySymbol, points[j], familyInstance, wall, 
                                    spatialElement, boundaryLine, offset, elevation, ref newInstance);
                            }
                            else if (hostType == HostType.Line)
                            {
                                // Line-hosted elements span consecutive point pairs, so n points
                                // yield n−1 elements and index 0 only opens the first pair.
                                if (j == 0)
                                {
                                    continue;
                                }
                                InsetElementLine(uiApp, oFamilySymbol, points[j - 1], points[j], familyInstance, wall, 
                                    spatialElement, boundaryLine, offset, elevation, ref newInstance);
                            }
                            else
                            {
                                InsetElementCeiling(uiApp, oFamilySymbol, points[j], familyInstance, wall, spatialElement, boundaryLine, offset, elevation, ref newInstance);
                            }
                            // Runs after every host branch except the skipped first Line point. It
                            // copies data from the source instance and records the result.
                            SetParameterChanger(ref newInstance, ref familyInstance, ref oElementSet, ref parameterChanger, hostType, offset);
                        }
                        catch (Exception ex2)
                        {
                            // Point-level failures are discarded, and the loop moves to the next
                            // point.
                            ProjectData.SetProjectError(ex2);
                            Exception exception2 = ex2;
                            ProjectData.ClearProjectError();
                        }
                    }
                }
                catch (Exception ex3)
                {
                    // Row-level failures are discarded, and the loop moves to the next row.
                    ProjectData.SetProjectError(ex3);
                    Exception exception3 = ex3;
                    ProjectData.ClearProjectError();
                }
            }
        }


        /// <summary>
        /// Overload that records the new instance in a plain ElementSet. It follows the same steps
        /// as the InsertedElementData overload below. A null new instance is ignored and nothing is
        /// recorded.
        /// </summary>
        private void SetParameterChanger(ref FamilyInstance oFamilyInstance, 
            ref FamilyInstance relatedFamilyInstance, ref ElementSet oElementSet, 
            ref ParameterChanger oParameterChanger, HostType hostType, double offset)
        {
            try
            {
                if (oFamilyInstance != null)
                {
                    try
                    {
                        // The new instance is given the same phase created as the source instance.
                        // If this fails, for example because no phase is found, the step is
                        // skipped and the remaining steps still run.
                        Phase phase = PhaseUtils.GetPhase(relatedFamilyInstance);
                        oFamilyInstance.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(phase.Id);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception exception = ex;
                        ProjectData.ClearProjectError();
                    }
                    // The parameter name is "Offset " followed by the translated host type name,
                    // so each host type writes to its own offset parameter.
                    string getTypeName = "Offset " + FamilyInstanceHost.TranslateHostTypesBased(hostType);
                    ParameterUtilsAc.SetParameterValue(oFamilyInstance, getTypeName, offset);
                    // Copies the related parameters from the source instance onto the new one,
                    // using the shared changer.
                    oParameterChanger.Change(relatedFamilyInstance, oFamilyInstance, flag: true);
                    // Set on every processed instance so that other code can tell that the related
                    // parameters were changed.
                    _relatedElementsParametersChanged = true;
                    try
                    {
                        // Regenerates so the parameter changes take effect before the instance is
                        // recorded. A regeneration failure is ignored.
                        oFamilyInstance.Document.Regenerate();
                    }
                    catch (Exception ex3)
                    {
                        ProjectData.SetProjectError(ex3);
                        Exception exception3 = ex3;
                        ProjectData.ClearProjectError();
                    }
                    // The instance is only added if every step above ran without an exception
                    // escaping to the outer catch.
                    oElementSet.Insert(oFamilyInstance);
                }
            }
            catch (Exception ex5)
            {
                ProjectData.SetProjectError(ex5);
                Exception exception5 = ex5;
                ProjectData.ClearProjectError();
            }
        }
        /// <summary>
        /// Variant used by InsetElements2Wall. It records the new instance together with its source
        /// instance, so each result stays linked to the element it was derived from.
        /// </summary>
        private void SetParameterChanger(
            ref FamilyInstance oFamilyInstance, 
            ref FamilyInstance relatedFamilyInstance, 
            ref InsertedElementData oElementSet, 
            ref ParameterChanger oParameterChanger,
            HostType hostType, double offset)
        {
            try
            {
                if (oFamilyInstance != null)
                {
                    try
                    {
                        Phase phase = PhaseUtils.GetPhase(relatedFamilyInstance);
                        oFamilyInstance.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(phase.Id);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        Exception exception = ex;
                        ProjectData.ClearProjectError();
                    }
                    string getTypeName = "Offset " + FamilyInstanceHost.TranslateHostTypesBased(hostType);
                    ParameterUtilsAc.SetParameterValue(oFamilyInstance, getTypeName, offset);
                    oParameterChanger.Change(relatedFamilyInstance, oFamilyInstance, flag: true);
                    _relatedElementsParametersChanged = true;
                    try
                    {
                        oFamilyInstance.Document.Regenerate();
                    }
                    catch (Exception ex3)
                    {
                        ProjectData.SetProjectError(ex3);
                        Exception exception3 = ex3;
                        ProjectData.ClearProjectError();
                    }
                    // Stores the source and new instance as a pair. This is skipped if an earlier
                    // step in this block throws.
                    oElementSet.AddItem(relatedFamilyInstance, oFamilyInstance);
                }
            }
            catch (Exception ex5)
            {
                ProjectData.SetProjectError(ex5);
                Exception exception5 = ex5;
                ProjectData.ClearProjectError();
            }
        }

        #endregion
    }

    #endregion

}
