/*
 * Places family instances next to related elements that were picked earlier and are held in the
 * _relatedElements1 table. An instance can go at an element's location point on its floor
 * elevation, on a face chosen by height, or at points spaced along a curve. Each row carries its
 * source element under "ElementObject". The insertion methods skip elements outside the active
 * document, record each source/instance pair in an InsertedElementData set, and can then rotate
 * the instance and copy parameters through a ParameterChanger. Other helpers test which room or
 * space lies on either side of an element, turn a face-hosted instance until its facing fits the
 * related element's slope, and map host types to localized labels and back.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using BrinoNo.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using BrinoNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateCoordinates;
using BrinoNo.Revit.Extentions.InsertElements.ByCategory;
using BrinoNo.Revit.Extentions.InsertElements.InsertElements;
using BrinoNo.Revit.UnitUtilities;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.Geometry;
using BrinoNo.GlobalConstants;
using BrinoNo.MepUtils;
using BrinoNo.Utilities;
using BrinoNo.ElementUtils;
using static BrinoNo.ElementUtils.CreateElementUtils;
using BrinoNo.ElementUtils.FamilySymbols;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using Mui = Ac.Mui;
using HostType = BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType;

namespace BrinoNo.Revit.Extentions.VB
{

    // Implements the methods used to create Revit Elements
    // among the elements seledcted in first step

    public partial class ElementInserRules : InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Built-in parameter ids written as raw integers. The level offset and host concept ids
        /// are set to true on face-hosted placements, the elevation id is written after a
        /// location-point insertion, the base level id receives the related element's level, and
        /// the angle id is read from the related element in Check4RotateZ1.
        /// </summary>
        private const BuiltInParameter FamilyLevelOffsetParameter = (BuiltInParameter)(-1001371);
        private const BuiltInParameter FamilyHostConceptParameter = (BuiltInParameter)(-1001370);
        private const BuiltInParameter FamilyElevationParameter = (BuiltInParameter)(-1001364);
        private const BuiltInParameter FamilyBaseLevelParameter = (BuiltInParameter)(-1001365);
        private const BuiltInParameter RelatedElementAngleParameter = (BuiltInParameter)(-1001586);

        /// <summary>
        /// Probes the two points at the element's location point plus and minus vector*delta. For
        /// example, vector (1,0,0), delta 0.5 and point (10,0,0) give probes at (10.5,0,0) and then
        /// (9.5,0,0). It returns true only when the first probe finds no spatial element and the
        /// second finds one. On return, spatialElement holds the second probe's result.
        /// </summary>
        private bool HaveSingleSpatialElementOnLocationPoint(Element element, XYZ vector, double delta, [Optional()] [DefaultParameterValue(null)] ref SpatialElement spatialElement, [Optional()] [DefaultParameterValue(null)] ref List<SpatialElement> roomsFound)
        {
            try
            {
                // The caller's list is always replaced, so roomsFound ends with zero, one or two
                // entries, in probe order.
                roomsFound = new List<SpatialElement>();
                bool atLeastOnFound = false;
                // A direct cast: an element with a curve location throws here and the method
                // returns false from the catch.
                var oLocationPoint = (LocationPoint)element.Location;
                var locationPointP = oLocationPoint.Point;
                var doc = element.Document;
                XYZ point = locationPointP + (vector * delta);
                var phase = PhaseUtils.GetPhase(element);
                spatialElement = SpatialElementUtils.GetSpatialElementAtPoint(doc, phase, point, true);
                if (spatialElement != null)
                {
                    atLeastOnFound = true;
                    // The lookup is repeated at the same point, and that second result is what
                    // goes into roomsFound.
                    var spatialElement1 = SpatialElementUtils.GetSpatialElementAtPoint(doc, phase, point, true);
                    roomsFound.Add(spatialElement1);
                }
                // The second probe mirrors the first across the location point.
                point = locationPointP + (vector * delta * -1);
                spatialElement = SpatialElementUtils.GetSpatialElementAtPoint(doc, phase, point, true);
                if (spatialElement != null)
                {
                    var spatialElement2 = SpatialElementUtils.GetSpatialElementAtPoint(doc, phase, point, true);
                    roomsFound.Add(spatialElement2);
                    if (atLeastOnFound == false)
                        return true;
                }
            }
            catch (Exception ex)
            {
            }

            // Reached when both probes hit, when neither hits, when only the first hits, or when
            // any step throws.
            return false;
        }

        /// <summary>
        /// Returns true when either probe point, at the location point plus or minus vector*delta,
        /// falls in a spatial element whose Number equals the Number of the element's own spatial
        /// element. Matching is by Number, not by Id. spatialElement is left holding the result of
        /// the last probe made, so it may be null or a different room.
        /// </summary>
        private bool HaveSpatialElementOnLocationPoint(Element element, XYZ vector, double delta, DataRow row, ref SpatialElement spatialElement, List<DocumentInfo> documentsInfo)
        {
            try
            {
                string spatialElementNumber = "";
                var elementInfo = new ElementInfoCS(element, null, true, documentsInfo);
                if (elementInfo == null)
                    return false;
                // Without a spatial element of its own there is nothing to compare against, so the
                // answer is false.
                var spatialElementO = ElementInfoCS.GetSpatialElement(elementInfo, false);
                if (spatialElementO == null)
                    return false;

                spatialElementNumber = spatialElementO.Number;
                // The point is taken through documentsInfo rather than from element.Location, and
                // the probes run in the document of the element's spatial element, not in
                // element.Document.
                XYZ locationPointP = DocumentInfo.GetLocationPointPoint(element, documentsInfo);
                var doc = spatialElementO.Document;
                XYZ point = locationPointP + (vector * delta);
                var phase = PhaseUtils.GetPhase(element);
                spatialElement = SpatialElementUtils.GetSpatialElementAtPoint(doc, phase, point, false);
                if (spatialElement != null)
                {
                    // Operators.CompareString with textCompare false is an ordinal, case-sensitive
                    // comparison; 0 means the numbers are equal.
                    if (Operators.CompareString(spatialElement.Number, spatialElementNumber, false) == 0)
                        return true;
                }

                point = locationPointP + (vector * delta * -1);
                spatialElement = SpatialElementUtils.GetSpatialElementAtPoint(doc, phase, point, false);
                if (spatialElement != null)
                {
                    if (Operators.CompareString(spatialElement.Number, spatialElementNumber, false) == 0)
                        return true;
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Returns the row's element, or null when the cell is DBNull, the cell holds something
        /// other than an Element, or the element sits in a non-active (linked) document and
        /// includeLinked is false. Exceptions also give null.
        /// </summary>
        private Element GetElement(UIApplication uiApp, DataRow row, bool includeLinked = false)
        {
            try
            {
                object oObject = RuntimeHelpers.GetObjectValue(row["ElementObject"]);
                if (oObject is DBNull)
                {
                    return null;
                }
                else if (oObject is Element)
                {
                    var oElement = (Element)oObject;
                    if (includeLinked)
                    {
                        return oElement;
                    }
                    else if (DocumentUtils.IsActiveUIDocument(_uiApp, oElement.Document))
                    {
                        return oElement;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Copies the table's rows into a list in table order, so callers can iterate or change
        /// that list without touching the DataRowCollection.
        /// </summary>
        private List<DataRow> GetRows()
        {
            var result = new List<DataRow>();
            int index;
            var loopTo = _relatedElements1.Rows.Count - 1;
            for (index = 0; index <= loopTo; index++)
                result.Add(_relatedElements1.Rows[index]);
            return result;
        }

        /// <summary>
        /// Requires a point-located element. Its X and Y are kept, and Z is replaced by the floor
        /// elevation from CalculateCoordinates. When oHostType equals the enum name "Face" (not the
        /// localized label), the instance is hosted on oElement; otherwise it is placed on the
        /// element's level. A successful instance is rotated to match a FamilyInstance source,
        /// recorded in oElementSet and given the requested elevation. The method returns null when
        /// there is no location point or when anything throws.
        /// </summary>
        public FamilyInstance InsetElementsRoomLocationPoint(UIApplication uiApp, Element oElement, FamilySymbol oFamilySymbol, InsertedElementData oElementSet, string oHostType, double elevation)
        {
            try
            {
                // A null location yields a null cast and the early return below; a curve location
                // throws and ends in the outer catch.
                var locationPoint = (LocationPoint)oElement.Location;
                XYZ pnt;
                if (locationPoint != null)
                    pnt = locationPoint.Point;
                else
                    return null;
                FamilyInstance oFamilyInstance = null;
                // 'Create input level centered point
                var floorElevation = new CalculateCoordinates(uiApp).CalculateProjectElevation(oElement);
                var newPnt = new XYZ(pnt.X, pnt.Y, floorElevation);
                var level = LevelUtils.Level(oElement);
                // The comparison is ordinal, so "face" or a translated label takes the level-based
                // branch.
                if (Operators.CompareString(HostType.Face.ToString(), oHostType, false) == 0)
                {
                    oFamilyInstance = CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, newPnt, oFamilySymbol, oElement, level, StructuralType.NonStructural);
                    try
                    {
                        // Regenerating before setting the parameters lets the new host
                        // relationship take effect first. Failures are ignored, here and at each
                        // later Regenerate.
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch
                    {
                    }

                    // The same two parameters are not set in the level-based branch.
                    ParameterUtilsAc.SetParameterValue(oFamilyInstance, FamilyLevelOffsetParameter, true);
                    ParameterUtilsAc.SetParameterValue(oFamilyInstance, FamilyHostConceptParameter, true);
                }
                else
                {
                    oFamilyInstance = CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, newPnt, oFamilySymbol, level, StructuralType.NonStructural);
                }

                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch
                {
                }

                if (oFamilyInstance != null)
                {
                    // An angle of 0 with false passed to Rotate aligns the new instance with the
                    // source rather than adding a turn; non-FamilyInstance sources are not
                    // rotated.
                    if (oElement is FamilyInstance)
                        Rotate(uiApp, oElement, oFamilyInstance, 0d, false);
                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch
                    {
                    }

                    oElementSet.AddItem(oElement, oFamilyInstance);
                    ParameterUtilsAc.SetParameterValue(oFamilyInstance, FamilyElevationParameter, elevation);
                }

                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch
                {
                }

                return oFamilyInstance;
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// Places a face-hosted instance inside its own SubTransaction. On success the
        /// sub-transaction commits and the instance is returned. On an exception it rolls back,
        /// which undoes only this placement, and null is returned. SubTransaction.Start needs an
        /// enclosing Transaction that is already open.
        /// </summary>
        private FamilyInstance InsetElementFace(UIApplication uiApp, XYZ point, XYZ referenceDirection, Face face, FamilySymbol familySymbol)
        {
            var subTransaction = new SubTransaction(uiApp.ActiveUIDocument.Document);
            try
            {
                subTransaction.Start();
                var oFamilyInstance = CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, face, point, referenceDirection, familySymbol);
                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch
                {
                }

                // The status test avoids committing a sub-transaction that is no longer in the
                // Started state.
                if (subTransaction.GetStatus() == TransactionStatus.Started) subTransaction.Commit();
                return oFamilyInstance;
            }
            catch (Exception ex)
            {
                if (subTransaction.GetStatus() == TransactionStatus.Started) subTransaction.RollBack();
            }

            return null;
        }

        /// <summary>
        /// Passes a zero reference direction and uses no sub-transaction or catch, so a failed
        /// placement throws to the caller instead of returning null.
        /// </summary>
        private FamilyInstance InsetElementFace(UIApplication uiApp, XYZ point, Face face, FamilySymbol familySymbol)
        {
            var referenceDirection = new XYZ(0, 0, 0);
            var oFamilyInstance = CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, face, point, referenceDirection, familySymbol);
            try
            {
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch
            {
            }

            return oFamilyInstance;
        }

        /// <summary>
        /// Tries up to four quarter turns about an axis through point along the face normal,
        /// testing the orientation before each turn and stopping as soon as Check4RotateZ1 accepts
        /// it. Orientations at 0, 90, 180 and 270 degrees are tested. If none is accepted, the
        /// fourth turn brings the instance back to where it started. Exceptions stop the turning
        /// silently.
        /// </summary>
        private void RotateZ1(UIApplication uiApp, ref FamilyInstance oFamilyInstance, Line oLine, XYZ point, PlanarFace oPlanarFace, Element relatedElement)
        {
            try
            {
                for (int i = 1; i <= 4; i++)
                {
                    if (Check4RotateZ1(oFamilyInstance, relatedElement))
                        return;
                    XYZ normal = oPlanarFace.FaceNormal.Normalize();
                    // The axis is rebuilt on each pass from the face's normal and the fixed point.
                    var line2 = LineUtils.NewLineUnbound(point, normal);
                    Rotate(uiApp, oFamilyInstance, point, Math.PI / 2d, line2);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Accepts an orientation only when the instance's facing points upward (Z above 0.001). It
        /// also accepts when the facing is almost exactly +Z. When the related element's angle
        /// parameter is non-zero, it accepts when the facing's angle to +Z (in radians) is below
        /// the sum of that parameter and the element's angle with the horizontal plane. Otherwise
        /// the facing angle must equal the horizontal-plane angle within 0.001. For example, facing
        /// (0, 0.6, 0.8) has an angle of acos(0.8), about 0.6435, so with a zero parameter the
        /// element's slope must be about 0.6435 as well.
        /// </summary>
        public bool Check4RotateZ1(FamilyInstance familyInstance, Element relatedElement)
        {
            if (familyInstance.FacingOrientation.Z > 0.001d)
            {
                if (Math.Abs(familyInstance.FacingOrientation.Z - 1d) < 0.001d)
                    return true;
                double dAngle = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(relatedElement, RelatedElementAngleParameter);
                if (Math.Abs(dAngle) > 0.001d)
                {
                    double dAngle1 = AngleUtils.GetAngleWithHorizontalPlain(relatedElement);
                    double angleOfElement = familyInstance.FacingOrientation.AngleTo(new XYZ(0d, 0d, 1));
                    double dif = Math.Abs(dAngle1) + Math.Abs(dAngle);
                    if (Math.Abs(angleOfElement) < dif)
                        return true;
                }
                else
                {
                    double dAngle1 = AngleUtils.GetAngleWithHorizontalPlain(relatedElement);
                    if (Math.Abs(dAngle1 - familyInstance.FacingOrientation.AngleTo(new XYZ(0d, 0d, 1))) < 0.001d)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a host type to its localized label, with English defaults when no translation
        /// exists. Types outside the six listed cases fall back to the enum name, which the reverse
        /// method below does not recognize.
        /// </summary>
        internal static string TranslateHostTypeName(HostType oHostType)
        {
            switch (oHostType)
            {
                case HostType.LocationPoint:
                    {
                        return Mui.Localization.GetString("labelLocationPoint", "Location Point");
                    }

                case HostType.Line:
                    {
                        return Mui.Localization.GetString("labelLine", "Line");
                    }

                case HostType.Ceiling:
                    {
                        return Mui.Localization.GetString("labelCeiling", "Ceiling");
                    }

                case HostType.Wall:
                    {
                        return Mui.Localization.GetString("labelWall", "Wall");
                    }

                case HostType.Face:
                    {
                        return Mui.Localization.GetString("labelFace", "Face");
                    }

                case HostType.AreaPlan:
                    {
                        return Mui.Localization.GetString("labelAreaPlan", "Area Plan");
                    }

                default:
                    {
                        return oHostType.ToString();
                    }
            }
        }

        /// <summary>
        /// Reverse of the method above: compares the text, ordinally and case-sensitively, against
        /// the localized label of each of the six host types. Text that matches none of them
        /// returns default(HostType), the enum's zero value, and not an error.
        /// </summary>
        internal static HostType TranslateHostTypeName(string hostTypeString)
        {
            var result = default(HostType);

            // test each Case statement
            if (Operators.CompareString(hostTypeString, Mui.Localization.GetString("labelLocationPoint"), false) == 0)
                result = HostType.LocationPoint;
            else if (Operators.CompareString(hostTypeString, Mui.Localization.GetString("labelLine"), false) == 0)
                result = HostType.Line;
            else if (Operators.CompareString(hostTypeString, Mui.Localization.GetString("labelCeiling"), false) == 0)
                result = HostType.Ceiling;
            else if (Operators.CompareString(hostTypeString, Mui.Localization.GetString("labelWall"), false) == 0)
                result = HostType.Wall;
            else if (Operators.CompareString(hostTypeString, Mui.Localization.GetString("labelFace"), false) == 0)
                result = HostType.Face;
            else if (Operators.CompareString(hostTypeString, Mui.Localization.GetString("labelAreaPlan"), false) == 0)
                result = HostType.AreaPlan;
            return result;
        }

        /// <summary>
        /// Returns points on the curve at raw (non-normalized) curve parameters, after moving the
        /// start and end parameters by the two extensions. With fixNumber, number points are spread
        /// evenly from start to end. Otherwise points are spaced distance apart from the side named
        /// by justification: S, E, SE or C; any other value gives an empty list. Each loop is
        /// capped at 1000 points, and the 0.001 tolerance keeps an end point that rounding would
        /// push just past the limit. Exceptions return null.
        /// </summary>
        private List<XYZ> GetPointsOnLine(Curve oCurve, double startExtention, double endExtention, bool fixNumber, int number, double distance, string justification)
        {
            try
            {
                double dStart = oCurve.GetEndParameter(0);
                double dEnd = oCurve.GetEndParameter(1);
                double dStart1 = dStart + startExtention;
                double dEnd1 = dEnd + endExtention;
                double dLenth = Math.Abs(dEnd1 - dStart1);
                double dMod = 0d;
                var points = new List<XYZ>();
                if (fixNumber)
                {
                    // For example, parameters 0 to 10 with number 3 give a step of 5 and points at
                    // 0, 5 and 10. With number 1 the divisor is zero, so only the start point is
                    // added.
                    dMod = dLenth / checked(number - 1);
                    {
                        var loopTo = 999;
                        for (int i = 0; i <= loopTo; i++)
                        {
                            if (dStart1 > dEnd1 + 0.001d) break;
                            var point = oCurve.Evaluate(dStart1, false);
                            points.Add(point);
                            dStart1 = dStart1 + dMod;
                        }
                    }

                    return points;
                }
                else
                {
                    dMod = distance;
                    switch (justification ?? "")
                    {
                        case "S":
                            {
                                {
                                    var loopTo1 = 999;
                                    for (int i = 0; i <= loopTo1; i++)
                                    {
                                        if (dStart1 > dEnd1 + 0.001d) break;
                                        var point = oCurve.Evaluate(dStart1, false);
                                        points.Add(point);
                                        dStart1 = dStart1 + dMod;
                                    }
                                }

                                break;
                            }

                        case "E":
                            {
                                {
                                    var loopTo2 = 999;
                                    for (int i = 0; i <= loopTo2; i++)
                                    {
                                        // E works backward from the end, so points come out in
                                        // descending parameter order.
                                        if (dEnd1 < dStart1 - 0.001d) break;
                                        var point = oCurve.Evaluate(dEnd1, false);
                                        points.Add(point);
                                        dEnd1 = dEnd1 - dMod;
                                    }
                                }

                                break;
                            }

                        case "SE":
                            {
                                // For example, with parameters 0 to 10 and distance 3, SE yields 0
                                // and 3 from the start, then 10 and 7 from the end; the middle 5
                                // itself is not included.
                                double dMid1 = dStart1 + dLenth / 2d;
                                {
                                    var loopTo3 = 999;
                                    for (int i = 0; i <= loopTo3; i++)
                                    {
                                        if (dStart1 > dMid1 - 0.001d) break;
                                        var point = oCurve.Evaluate(dStart1, false);
                                        points.Add(point);
                                        dStart1 = dStart1 + dMod;
                                    }
                                }

                                {
                                    var loopTo4 = 999;
                                    for (int i = 0; i <= loopTo4; i++)
                                    {
                                        if (dEnd1 < dMid1 + 0.001d) break;
                                        var point = oCurve.Evaluate(dEnd1, false);
                                        points.Add(point);
                                        dEnd1 = dEnd1 - dMod;
                                    }
                                }

                                break;
                            }

                        case "C":
                            {
                                // For example, with parameters 0 to 10 and distance 3, C yields 5
                                // and 8 going forward from the middle, then 2 going back, in that
                                // order.
                                double dMid1 = dStart1 + dLenth / 2d;
                                double dFindPoint1 = dMid1;
                                {
                                    var loopTo5 = 999;
                                    for (int i = 0; i <= loopTo5; i++)
                                    {
                                        if (dFindPoint1 > dEnd1 + 0.001d) break;
                                        var point = oCurve.Evaluate(dFindPoint1, false);
                                        points.Add(point);
                                        dFindPoint1 = dFindPoint1 + dMod;
                                    }
                                }

                                // Starting one step back from the middle keeps the middle point
                                // from being added twice.
                                dFindPoint1 = dMid1 - dMod;
                                {
                                    var loopTo6 = 999;
                                    for (int i = 0; i <= loopTo6; i++)
                                    {
                                        if (dFindPoint1 < dStart1 - 0.001d) break;
                                        var point = oCurve.Evaluate(dFindPoint1, false);
                                        points.Add(point);
                                        dFindPoint1 = dFindPoint1 - dMod;
                                    }
                                }

                                break;
                            }
                    }

                    return points;
                }
            }
            catch (Exception ex)
            {
            }

            return null;
        }

        /// <summary>
        /// For each related element in the active document, takes its location point, or the
        /// midpoint of its location curve. It places an instance on a face through
        /// InsetElementPointFace, using top to choose the face, then hands the instance to
        /// ProceedFaceFamilyInstance for recording, rotation and parameter copying. Rows are
        /// handled one by one, and an exception only skips its own row.
        /// </summary>
        public void InsetElementsPointFace(UIApplication uiApp, FamilySymbol oFamilySymbol, InsertedElementData oElementSet, bool top, bool rotateInsertedElements, bool rewriteParameters)
        {
            // One ParameterChanger is built over the whole table and shared by every row.
            var parameterChanger = new ParameterChanger(_relatedElements1, true);
            foreach (DataRow row in _relatedElements1.Rows)
            {
                try
                {
                    // A DBNull cell makes this cast throw, and that row is skipped by the catch.
                    var relatedElement = (Element)row["ElementObject"];
                    if (!DocumentUtils.IsActiveUIDocument(uiApp, relatedElement.Document))
                    {
                        continue;
                    }

                    if (relatedElement.Location == null)
                    {
                        continue;
                    }

                    var point = default(XYZ);
                    var location = relatedElement.Location;
                    if (location is LocationPoint)
                    {
                        var pnt = (LocationPoint)relatedElement.Location;
                        point = pnt.Point;
                    }

                    if (location is LocationCurve)
                    {
                        var locCurve = (LocationCurve)location;
                        point = CurveUtils.GetMiddlePointOfCurve(locCurve.Curve);
                    }

                    // Locations that are neither points nor curves leave point null, and the row
                    // is skipped.
                    if (point == null)
                    {
                        continue;
                    }

                    Face face = null;
                    var oFamilyInstance = InsetElementPointFace(uiApp, relatedElement, oFamilySymbol, point, top, ref face, null);
                    try
                    {
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch
                    {
                    }

                    ProceedFaceFamilyInstance(uiApp, ref relatedElement, ref oFamilyInstance, ref parameterChanger, oElementSet, rotateInsertedElements, rewriteParameters);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// When an instance exists, records it against its related element, optionally rotates it
        /// by angle, optionally copies parameters and raises _relatedElementsParametersChanged,
        /// then sets its base-level parameter to the related element's level. A failure while
        /// setting the level is ignored. The document is regenerated even when the instance is
        /// null.
        /// </summary>
        private void ProceedFaceFamilyInstance(UIApplication uiApp, ref Element relatedElement, ref FamilyInstance oFamilyInstance, ref ParameterChanger oParameterChanger, InsertedElementData oElementSet, bool rotateInsertedElements, bool rewriteParameters, double angle = 0d)
        {
            if (oFamilyInstance != null)
            {
                oElementSet.AddItem(relatedElement, oFamilyInstance);
                if (rotateInsertedElements)
                    Rotate(uiApp, relatedElement, oFamilyInstance, angle, false);
                if (rewriteParameters)
                {
                    oParameterChanger.Change(relatedElement, oFamilyInstance, true);
                    _relatedElementsParametersChanged = true;
                }

                try
                {
                    // Elements with no level leave the parameter as placed.
                    var level = new ElementInfo(relatedElement).LevelObject;
                    if (level != null)
                    {
                        var levelId = level.Id;
                        ParameterUtilsAc.SetParameterValue(oFamilyInstance, FamilyBaseLevelParameter, levelId);
                    }
                }
                catch
                {
                }
            }

            try
            {
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Picks the highest point when top is true and the lowest otherwise, returning it together
        /// with the face at the same index. Faces are read only for Solid or Mesh geometry, so for
        /// other types oSelectedFace stays null. An empty point list gives null for both outputs.
        /// Any exception, such as faces being shorter than points, also nulls both.
        /// </summary>
        private void GetSelectedFaceData(List<XYZ> points, bool top, ElementGeometryType oElementGeometryType, ref List<Face> facesLocal, ref List<Face> faces, ref Face oSelectedFace, ref XYZ oSelectedPoint)
        {
            try
            {
                oSelectedFace = null;
                oSelectedPoint = null;
                // Starting from the opposite extreme makes the first point always selected.
                double z = double.MaxValue;
                if (top)
                    z = double.MinValue;
                int loopTo = checked(points.Count - 1);
                for (int i = 0; i <= loopTo; i++)
                {
                    var face = default(Face);
                    if (oElementGeometryType == ElementGeometryType.Solid || oElementGeometryType == ElementGeometryType.Mesh)
                        face = faces[i];
                    double currentZ = points[i].Z;
                    if (top)
                    {
                        // The 0.001 slack lets a later point win a tie: with Z values 3 and 3, the
                        // second point and its face are the ones kept.
                        if (currentZ + 0.001d > z)
                        {
                            oSelectedFace = face;
                            z = currentZ;
                            oSelectedPoint = points[i];
                        }
                    }
                    else
                    {
                        if (currentZ - 0.001d < z)
                        {
                            oSelectedFace = face;
                            z = currentZ;
                            oSelectedPoint = points[i];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                oSelectedFace = null;
                oSelectedPoint = null;
            }
        }
    }
}
