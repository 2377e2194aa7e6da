/*
 * Places a family instance against the nearest element of chosen categories, and supplies the
 * point lists that other placement rules use along a curve. ProceedConnect2Category reads
 * connection rules from a RuleParameterSet and casts a search line from the instance up, down, or
 * sideways through every document listed by a DocumentContainer. It picks the closest hit, then
 * writes the attachment, copied parameters, offset distance and slope back onto the instance.
 * GetPointsOnLineByRuleParameters either spaces points evenly along the curve or, when an
 * intersection category is set, uses GetPoints to find where crossing lines meet the curve. The
 * document is regenerated before the search and again after the instance is edited.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.InsertElements.InsertElements;
using BrinoNo.Revit.Extentions.MEP.Common;

using BrinoNo.MepUtils;

using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.StorageClasses;
using BrinoNo.Geometry;

using BrinoNo.Revit.UnitUtilities;

using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.VB
{
    using BrinoNo.ElementExtentions;

    using Ac.ProgressBar;

    public partial class ElementInserRules : BrinoNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// Returns the vector from the instance's location point to the chosen connection point, or
        /// a zero vector when a rule parameter is missing, nothing is hit, or any step throws.
        /// oFamilyInstance is edited in place.
        /// </summary>
        XYZ ProceedConnect2Category(ref FamilyInstance oFamilyInstance, RuleParameterSet oRuleParameterSet, Curve oCurve)
        {
            var oVector = XYZ.Zero;
            try
            {
                // The host's slope is copied before the regeneration below, so the location and
                // parameters read afterwards come from the regenerated model.
                BrinoNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules.CopySlopeFromHost(oFamilyInstance, oFamilyInstance.GetHost(), oCurve);

                var doc = _uiApp.ActiveUIDocument.Document;
                DocumentRefreshUtils.RegenerateDocument(_uiApp.ActiveUIDocument.Document);
                // Each entry in AllDocumentsInfo is searched in turn, with points and vectors
                // mapped into that document's coordinates and hits mapped back to the active
                // document.
                var dc = new DocumentContainer(_uiApp, true);

                var oRuleConnectionType = oRuleParameterSet.GetRuleParameter("ConnectionType");
                if (oRuleConnectionType is null)
                    return oVector;
                if (string.IsNullOrEmpty(oRuleConnectionType.ValueString))
                    return oVector;
                var oRuleConnectionDirection = oRuleParameterSet.GetRuleParameter("ConnectionDirection");
                if (oRuleConnectionDirection is null)
                    return oVector;

                var oRuleConnect2Category = oRuleParameterSet.GetRuleParameter("Connect2Category");
                if (oRuleConnect2Category is null)
                    return oVector;

                var vectorUnit = oCurve.GetVectorOfCurveByXY();

                var category = oRuleParameterSet.GetValueString("Connect2Category");
                // The stored category is converted to an integer. INVALID means no single category
                // was chosen, and the list is then built from the table for the connection type.
                var category2 = category.ItoI();
                // Without a distance parameter there is nowhere to store the offset, so the method
                // gives up before searching.
                var oParameter = GetDistanceToParameter(oFamilyInstance);
                if (oParameter is null)
                    return oVector;

                var par = oFamilyInstance.GetParameter("Connection Rotation");
                var parSlope = oFamilyInstance.GetParameter(HangersManager.DeckSlope_ParameterName);

                var categories = new List<BuiltInCategory>();
                if (category2 == (int)BuiltInCategory.INVALID)
                {
                    var dtConnect2 = InsertElementsControler.GetConnect2CategoryData(_uiApp.ActiveUIDocument.Document, oRuleConnectionType.ValueString);
                    foreach (DataRow row in dtConnect2.Rows)
                    {
                        // Rows with Id "-1" are skipped, so only real category ids are searched.
                        if (row["Id"].ToString() != "-1")
                        {
                            var builtinCategory2 = (BuiltInCategory)(row["Id"].ItoI());
                            categories.Add(builtinCategory2);
                        }
                    }
                }
                else
                    categories.Add((BuiltInCategory)category2);

                var uid = oFamilyInstance.UniqueId;

                var familyLocationPoint = oFamilyInstance.GetLocationPointPoint();
                var verticalDirection = XYZ.BasisZ;
                // Connection type "H" searches horizontally, along the cross product of the
                // curve's plan direction and Z. Every other type searches along the vertical axis.
                if (oRuleConnectionType.ValueString == "H")
                    verticalDirection = vectorUnit.GetCrossProduct(XYZ.BasisZ);

                // When no nonzero IntersectionMaxDistance is given (absolute value at most 0.001),
                // this large default reach is used in Revit internal length units. Otherwise the
                // rule's value is converted from document units to internal units.
                var dist = 999000.0;
                try
                {
                    var zIntersectionMaxDistance = oRuleParameterSet.GetValueDouble("IntersectionMaxDistance", 0.0);
                    if (Math.Abs(zIntersectionMaxDistance) > 0.001)
                        dist = zIntersectionMaxDistance.Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);
                }
                catch (Exception ex)
                {
                }

                var dirCh = oRuleParameterSet.GetValueString("ConnectionDirection");
                // Directions "B" and "L" reverse the search by negating the reach. For example, a
                // reach of 10 becomes -10 and the segment runs from origin to origin -
                // 10·direction.
                if (dirCh == "B" || dirCh == "L")
                    dist *= -1;

                var newPoints = new List<PointAndElement>();
                foreach (var category0 in categories)
                {
                    foreach (var docInfo in dc.AllDocumentsInfo)
                    {
                        var origin = docInfo.OfPointInInstance(familyLocationPoint);
                        var direction = docInfo.OfVectorInInstance(verticalDirection);
                        var lineVertical = LineUtils.NewLineUnbound(origin, direction);
                        var fec = FilteredElementCollectorUtils.GetFilteredElementCollectorByOutlinePointsVertical(docInfo.Doc, origin, origin + direction * dist);
                        var line = LineUtils.NewLineBound(origin, origin + direction * dist);
                        // Direction "A" searches both ways: both the outline and the bounded line
                        // span from -dist to +dist around the origin.
                        if (dirCh == "A")
                        {
                            fec = FilteredElementCollectorUtils.GetFilteredElementCollectorByOutlinePointsVertical(docInfo.Doc, origin + direction * dist * -1, origin + direction * dist);
                            line = LineUtils.NewLineBound(origin + direction * dist * -1, origin + direction * dist);
                        }
                        fec.OfCategory(category0);
                        // Reference planes are collected by class from the searched document,
                        // without the outline filter, and replace the category collector.
                        if (category0 == BuiltInCategory.OST_CLines)
                            fec = FilteredElementCollectorUtils.GetFilteredElementCollectorByClass(docInfo.Doc, typeof(ReferencePlane));
                        foreach (var element in fec)
                        {
                            // An element is skipped when its collected super components number
                            // more than one and one of them has the UniqueId of the instance being
                            // placed. This stops the instance from connecting to its own nested
                            // parts.
                            var tekhuse = false;
                            List<Element> supers = null;
                            SubComponentsUtils.GetAllSuperComponents(element, ref supers);
                            if (supers != null)
                                if (supers.Count > 1)
                                {
                                    foreach (var item in supers)
                                    {
                                        if (item.UniqueId == uid)
                                        {
                                            tekhuse = true;
                                            break;
                                        }
                                    }
                                }
                            if (tekhuse)
                                continue;

                            List<PointAndElement> pointAndElements = null;
                            // Intersections are found with the unbounded line. When the first call
                            // finds nothing, it is called again with the last argument false.
                            PointAndElement.FindIntersectionsMethod(lineVertical, element, out pointAndElements);
                            if (pointAndElements.Count == 0)
                                PointAndElement.FindIntersectionsMethod(lineVertical, element, out pointAndElements,false);
                            if (element is ReferencePlane)
                            {
                                var referencePlane = element as ReferencePlane;
                                // Reference planes are intersected directly with the bounded
                                // search line, and the plane is stored as the extra data for the
                                // slope step.
                                var point = IntersectionUtils.LinePlaneIntersection(referencePlane.GetPlane(), line);
                                if (point != null)
                                {
                                    if (pointAndElements != null)
                                        pointAndElements = new List<PointAndElement>();
                                    pointAndElements.Add(new PointAndElement(point, referencePlane, referencePlane.GetPlane()));
                                }
                            }
                            if (pointAndElements != null)
                                foreach (var pointAndElement in pointAndElements)
                                {
                                    // A hit is kept only when its perpendicular projection onto
                                    // the bounded search line is returned. Kept hits are converted
                                    // to active document coordinates before being collected.
                                    var point2 = ProjectionUtils.GetPointProjectedPerpendicular(line, pointAndElement.Point);
                                    if (point2 != null)
                                    {
                                        var point3 = docInfo.OfPointInMainDocument(pointAndElement.Point, false);
                                        newPoints.Add(new PointAndElement(point3, pointAndElement.Element, pointAndElement.AdditionalData));
                                    }
                                }
                        }
                    }
                }

                if (newPoints.Count > 0)
                {
                    // Across all categories and documents, only the hit closest to the instance's
                    // location point is used.
                    var point = PointAndElement.GetNearestPoint(familyLocationPoint, newPoints);

                    HangersManager.AddNewAttachment(oFamilyInstance, point, oRuleConnectionType.ValueString);
                    ParameterCopier.CopyParametersFromConnectsToInsertedElement(point.Element, oFamilyInstance, GroupTypeId.Structural, true, true);
                    ParameterCopier.CopyParametersFromConnectsToInsertedElement(point.Element, oFamilyInstance, GroupTypeId.Construction, true, true);
                    CutConnected(point.Element, oFamilyInstance);
                    var cutPoint = ProjectionUtils.GetPointProjected(oCurve, point.Point);
                    // The offset stored in the distance parameter is the gap between the hit and
                    // its projection onto the placement curve.
                    var rest2 = cutPoint.DistanceTo(point.Point);
                    oParameter.Set(rest2);

                    oVector = familyLocationPoint.GetVector(point.Point);
                    try
                    {
                        // Horizontal connections get extra handling from HangersManager. A failure
                        // there is swallowed so the slope step still runs.
                        if (oRuleConnectionType.ValueString == "H")
                        {
                            var hangersManager = new HangersManager(_uiApp, "InsertElements");
                            hangersManager.ProceedHorizontal(oFamilyInstance, point.Element);
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        // The deck slope is set only for non-horizontal connections, from the
                        // normal of the face or plane that was hit. Any other kind of hit resets
                        // it to 0.
                        if (parSlope != null & oRuleConnectionType.ValueString != "H")
                            if (point.AdditionalData is PlanarFace)
                            {
                                var planarFace = (PlanarFace)point.AdditionalData;
                                var normal = point.AdditionalDataNormal;


                                // A normal collinear with Z means a level surface, so the slope is
                                // 0.
                                if (!XYZ.BasisZ.IsCollinearVectors(normal))
                                {
                                    // The angle from Z to the normal, measured around the reversed
                                    // hand orientation, lies in [0, 2π). Values within π/2 of 2π
                                    // are shifted negative. For example, 6.1 rad becomes 6.1 −
                                    // 6.283 ≈ −0.18 rad, so a slight tilt reads as a small signed
                                    // angle.
                                    var i = XYZ.BasisZ.AngleOnPlaneTo(normal, oFamilyInstance.HandOrientation * -1);
                                    if (Math.Abs(2 * Math.PI - i) < Math.PI / 2)
                                        i -= 2 * Math.PI;
                                    parSlope.Set(i);
                                }
                                else
                                {
                                    parSlope.Set(0);
                                }
                            }
                            else if (point.AdditionalData is Plane)
                            {
                                var planarFace = (Plane)point.AdditionalData;
                                var normal = point.AdditionalDataNormal;
                                // Normals with Z below 0.001 are flipped to face upward, so (0,
                                // 0.6, -0.8) becomes (0, -0.6, 0.8) before the angle is measured.
                                // A horizontal normal (Z = 0) is flipped as well.
                                if (normal.Z < 0.001)
                                    normal *= -1;

                                if (!XYZ.BasisZ.IsCollinearVectors(normal))
                                {
                                    var i = XYZ.BasisZ.AngleOnPlaneTo(normal, oFamilyInstance.HandOrientation * -1);
                                    if (Math.Abs(2 * Math.PI - i) < Math.PI / 2)
                                        i -= 2 * Math.PI;
                                    parSlope.Set(i);
                                }
                                else
                                {
                                    parSlope.Set(0);
                                }
                            }
                            else
                            {
                                parSlope.Set(0);
                            }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                else
                {
                }
                // A second regeneration makes the attachment, parameter and slope changes take
                // effect before the caller continues.
                DocumentRefreshUtils.RegenerateDocument(_uiApp.ActiveUIDocument.Document);
            }
            catch (Exception ex)
            {
            }
            return oVector;
        }

        /// <summary>
        /// Collects every ModelLine in the active document whose line style Id matches the given
        /// graphics style. Returns null rather than an empty list when none match or when an
        /// exception occurs.
        /// </summary>
        List<ModelLine> GetModelLines(GraphicsStyle lineGraphicsStyle)
        {
            try
            {
                var lineValueId = lineGraphicsStyle.Id.IntegerValue;
                var modelLines = new List<ModelLine>();
                var fec = FilteredElementCollectorUtils.GetFilteredElementCollectorByClass(_uiApp.ActiveUIDocument.Document, typeof(CurveElement));

                foreach (var element in fec)
                    if (element is ModelLine)
                    {
                        var line = (ModelLine)element;
                        if (line.LineStyle != null)
                            if (line.LineStyle.Id.IntegerValue == lineValueId)
                                modelLines.Add(line);
                    }
                if (modelLines.Count > 0)
                    return modelLines;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Finds where each straight line in lines crosses the straight curve in plan view, then
        /// lifts each crossing back onto the curve in 3D. Returns null for non-Line curves, when
        /// nothing is found, or when an exception occurs.
        /// </summary>
        List<XYZ> GetPoints(Curve oCurve, List<Curve> lines)
        {
            try
            {
                if (oCurve is Line == false)
                    return null;
                var points = new List<XYZ>();
                var ep0 = oCurve.GetEndPoint(0); var ep1 = oCurve.GetEndPoint(1); var vector = oCurve.GetVectorOfCurve();
                // Both curves are flattened to the lower end Z of oCurve so the crossing is found
                // in plan, whatever the elevations are.
                var z = ep0.Z;
                if (ep1.Z < z)
                    z = ep1.Z;
                var pp0 = new XYZ(ep0.X, ep0.Y, z);
                var pp1 = new XYZ(ep1.X, ep1.Y, z);
                var line0 = LineUtils.NewLineBound(pp0, pp1);
                foreach (var cr in lines)
                {
                    if (cr is null)
                        continue;
                    if (cr is Line == false)
                        continue;

                    var cp0 = cr.GetEndPoint(0); var cp1 = cr.GetEndPoint(1);
                    var p0 = new XYZ(cp0.X, cp0.Y, z);
                    var p1 = new XYZ(cp1.X, cp1.Y, z);
                    var line1 = LineUtils.NewLineBound(p0, p1);
                    var point = line0.GetCurvesIntersectionPoint(line1);
                    if (point is null)
                        continue;
                    // A vertical line through the plan crossing meets the original sloped curve.
                    // For example, with a curve from (0,0,0) to (10,0,5) and a crossing at plan
                    // point (4,0,0), the point returned is (4,0,2).
                    var line = LineUtils.NewLineUnbound(point, XYZ.BasisZ);
                    var p = oCurve.GetCurvesIntersectionPoint(line);
                    if (p is null)
                        continue;
                    // Points within 0.001 of one already collected count as duplicates and are
                    // dropped, so lines that meet at the same spot give one point.
                    var sames = points.Select(c => new { item = c, dist = c.DistanceTo(p) }).Where(c => c.dist < 0.001).Select(c => c.item);
                    if (sames.Count() == 0)
                        points.Add(p);
                }
                if (points.Count > 0)
                    return points;
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Picks how placement points are produced. With no IntersectionCategory rule, or with its
        /// value "-1", points are spaced along the curve by count or distance. Otherwise they come
        /// from crossings with intersection curves.
        /// </summary>
        List<XYZ> GetPointsOnLineByRuleParameters(Element relatedElement, Curve oCurve, double startExtention, double endExtention, bool fixNumber, int number, double distance, Justification _justification, ref double rest, ref double segmentLength)
        {
            try
            {
                List<XYZ> xyzs = null;
                var ruleIntersectionCategory = _ruleParameterSet.GetRuleParameter("IntersectionCategory");
                if (ruleIntersectionCategory == null || ruleIntersectionCategory.ValueString == "-1")
                {
                    // The spacing outputs go into local variables, so the caller's rest and
                    // segmentLength references are left as they were passed.
                    var restValue = 0.0;
                    var segmentLengthValue = 0.0;
                    var extensionOption = SEExtensionOption.Undefined;
                    xyzs = GetPointsOnLine_new(oCurve, startExtention, endExtention, fixNumber, number, distance, _justification, ref restValue, ref segmentLengthValue, ref extensionOption);
                    return xyzs;
                }
                // When no intersection curves exist for the related element, a set
                // IntersectionFamilyType that resolves to an element in the active document makes
                // the method return null. Otherwise it falls back to even spacing.
                var oIntersectionCurves = GetIntersectionCurves(relatedElement);
                if (oIntersectionCurves == null)
                {
                    try
                    {
                        var ruleIntersectionFamilyType = _ruleParameterSet.GetRuleParameter("IntersectionFamilyType");
                        if (ruleIntersectionFamilyType != null)
                        {
                            var idStri = ruleIntersectionFamilyType.ValueString;
                            var idInt = idStri.ItoI();
                            var el = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, idInt);
                            if (el != null)
                                return null;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                    var restValue = 0.0;
                    var segmentLengthValue = 0.0;
                    var extensionOption = SEExtensionOption.Undefined;
                    xyzs = GetPointsOnLine_new(oCurve, startExtention, endExtention, fixNumber, number, distance, _justification, ref restValue, ref segmentLengthValue, ref extensionOption);
                }
                else
                    xyzs = GetPoints(oCurve, oIntersectionCurves); 
                return xyzs;
            }
            catch (Exception ex)
            {
            }
            return null;
        }
    }
}
