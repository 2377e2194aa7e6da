/*
 * Places family instances against related elements in a Revit document and turns them to match
 * those elements. CorrectEndPoints_121206 edits a point list's ends according to a stored
 * extension option. InsetElementPointFace casts a line through a point to find a face and creates
 * a face-hosted or unhosted instance there, and GetInsertionData finds a face and point along a
 * bounded line. The Rotate overloads and ProceedFaceFamilyInstance then align the new instance
 * with the related element's facing or line direction. Most helpers swallow exceptions and
 * regenerate the active document so later reads of location and orientation see current geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.Common.CustomExceptions;
using BrinoNo.Revit.Extentions.InsertElements.Common.FamilyInstanceCreationTasks;
using BrinoNo.Revit.Extentions.InsertElements.RevitApi.ProcessingData;

namespace BrinoNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : BrinoNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        public static Func<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.FamilySymbol, Autodesk.Revit.DB.FamilyInstance> CreateFunctionForDebug;
        private InsertElementsControler _controler;
        /// <summary>
        /// Supplies the "SEExtensionOption" value read by CorrectEndPoints_121206; if this is null
        /// the lookup throws, the catch swallows it, and the point list stays unchanged.
        /// </summary>
        public BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet _ruleParameterSet;
        public List<Rule> Rules;
        public static bool canTakeControl = false;

        /// <summary>
        /// Handles the start point, then the end point. An extend option for that end appends the
        /// calculated point once if absent, at the list's tail. A non-extend option for that end
        /// removes every matching entry, one per loop pass. Example with seExtendEndOnly and points
        /// [A, S, B, S]: both S entries are removed, then E is appended if missing, giving [A, B,
        /// E].
        /// </summary>
        private void CorrectEndPoints_121206(ref List<XYZ> points, XYZ startCalculatedPoint, XYZ endCalculatedPoint)
        {
            try
            {
                BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameter oSerializeRuleParameter = _ruleParameterSet.GetRuleParameter("SEExtensionOption");
                if (oSerializeRuleParameter != null)
                {
                    // The stored string must parse as an integer; otherwise FormatException is
                    // raised before any list change and is swallowed below.
                    var oSEExtensionOption = (BrinoNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption)Convert.ToInt32(oSerializeRuleParameter.ValueString);
                    while (true)
                    {
                        // The query is lazy, so each Count() and First() call re-scans the list
                        // and sees the removals made in earlier passes.
                        var startSameItems = points.Where(x => x == startCalculatedPoint).Select(item => item);
                        if (oSEExtensionOption == BrinoNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.seExtendStartOnly | oSEExtensionOption == BrinoNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.seExtendStartAndEnd)
                            if (startSameItems.Count() == 0)
                                points.Add(startCalculatedPoint);
                        // Any option other than seNoExtension or seExtendEndOnly stops after the
                        // optional append, so start entries are removed only when the start is not
                        // being extended.
                        if (!(oSEExtensionOption == BrinoNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.seNoExtension | oSEExtensionOption == BrinoNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.seExtendEndOnly))
                            break;
                        // Stops once no entry equal to the start point remains.
                        if (startSameItems.Count() == 0)
                            break;
                        XYZ item = startSameItems.First();
                        points.Remove(item);
                    }

                    // Mirrors the start loop for the end point, with seExtendStartOnly in place of
                    // seExtendEndOnly.
                    while (true)
                    {
                        var endSameItems = points.Where(x => x == endCalculatedPoint).Select(item => item);
                        if (oSEExtensionOption == BrinoNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.seExtendEndOnly | oSEExtensionOption == BrinoNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.seExtendStartAndEnd)
                            if (endSameItems.Count() == 0)
                                points.Add(endCalculatedPoint);

                        if (!(oSEExtensionOption == BrinoNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.seNoExtension | oSEExtensionOption == BrinoNo.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption.seExtendStartOnly))
                            break;
                        if (endSameItems.Count() == 0)
                            break;
                        XYZ item = endSameItems.First();
                        points.Remove(item);
                    }
                }
            }
            catch (Exception ex)
            {
                string ermes = ex.Message;
            }
        }
		
        /// <summary>
        /// Spins the instance about a vertical axis through its location point. A positive angle
        /// above 0.001 is applied as given. Otherwise the angle is measured from a reference
        /// direction: the related family instance's facing, or, for a line-based element, its
        /// direction from end 0 to end 1 compared with the instance's hand orientation. Any other
        /// related element gets no rotation. An early return skips the regeneration at the end.
        /// </summary>
        private void Rotate(UIApplication uiApp, Autodesk.Revit.DB.Element relatedElement, FamilyInstance familyInstance, double angle = 0.0d, bool calibrateVertical = false)
        {
            try
            {
                bool isRelatedElementSolid = false;
                if (familyInstance == null)
                    return;
                LocationPoint lp = null;
                if (familyInstance.Location is LocationPoint) lp = (LocationPoint)familyInstance.Location;
                else
                    return;
                XYZ lo = lp.Point;
                // Copied so the post-tilt position check below can move the instance back to where
                // it started.
                XYZ loOKey = new XYZ(lo.X, lo.Y, lo.Z);
                XYZ up = new XYZ(default, default, 1d);
                XYZ relativeOrientation = null;
                XYZ idialOrientation = familyInstance.FacingOrientation.Normalize();
                if (relatedElement is FamilyInstance)
                {
                    var relatedFamilyInstance = (FamilyInstance)relatedElement;
                    relativeOrientation = relatedFamilyInstance.FacingOrientation.Normalize();
                    isRelatedElementSolid = true;
                }
                else
                {
                    if (relatedElement.Location != null)
                        if (relatedElement.Location is LocationCurve)
                        {
                            var relatedElementLocationCurve = (LocationCurve)relatedElement.Location;
                            if (relatedElementLocationCurve.Curve is Line)
                            {
                                var relatedElementLine = (Line)relatedElementLocationCurve.Curve;
                                idialOrientation = familyInstance.HandOrientation.Normalize();
                                relativeOrientation = (BrinoNo.Geometry.CurveUtils.GetEndPoint(relatedElementLine, 1) - BrinoNo.Geometry.CurveUtils.GetEndPoint(relatedElementLine, 0)).Normalize();
                                isRelatedElementSolid = true;
                            }
                        }
                }

                if (isRelatedElementSolid)
                {
                    if (angle > 0.001)
                    {
                        // The axis points downward, so a positive angle turns clockwise when
                        // viewed from above, which is the reverse of the up-normal measurement
                        // below.
                        var pa1 = BrinoNo.Geometry.LineUtils.NewLineBound(lo, new XYZ(lo.X, lo.Y, lo.Z - 10.0d));
                        BrinoNo.ElementUtils.TransformationUtils.RotateElement(familyInstance, pa1, angle, true);
                    }
                    else
                    {
                        // The angle runs counterclockwise about +Z from the reference direction to
                        // the instance's direction. For example, a reference along X with facing
                        // along Y gives π/2, and turning π/2 about the downward axis brings the
                        // facing onto X.
                        var angle2 = relativeOrientation.AngleOnPlaneTo(idialOrientation, up);
                        if (angle2 > 0.001)
                        {
                            var pa2 = BrinoNo.Geometry.LineUtils.NewLineBound(lo, new XYZ(lo.X, lo.Y, lo.Z - 10.0));
                            BrinoNo.ElementUtils.TransformationUtils.RotateElement(familyInstance, pa2, angle2, true);
                            // After the horizontal turn, the hand direction may still tilt out of
                            // the plane, so it is turned about the axis perpendicular to both
                            // directions until it lies on the reference.
                            if (calibrateVertical)
                            {
                                idialOrientation = familyInstance.HandOrientation.Normalize();
                                var handAgnle = relativeOrientation.AngleTo(idialOrientation);
                                // The tilt is skipped when the hand is already parallel to the
                                // reference.
                                if (handAgnle < 0.001 | Math.Abs(handAgnle - Math.PI * 2.0) < 0.001)
                                {
                                }
                                else
                                {
                                    XYZ v3 = relativeOrientation.CrossProduct(idialOrientation).Normalize();
                                    pa2 = BrinoNo.Geometry.LineUtils.NewLineBound(lo, lo - v3 * 10.0);
                                    angle2 = relativeOrientation.AngleOnPlaneTo(idialOrientation, v3);
                                    BrinoNo.ElementUtils.TransformationUtils.RotateElement(familyInstance, pa2, angle2, true);
                                }

                                var p3 = (LocationPoint)familyInstance.Location;
                                var p4 = p3.Point;
                                // A tilt about an axis through the original point can still shift
                                // the reported location; any drift over 0.001 is moved back to the
                                // stored position.
                                if (loOKey.DistanceTo(p4) > 0.001)
                                {
                                    try
                                    {
                                        XYZ loGap = loOKey - p4;
                                        BrinoNo.ElementUtils.TransformationUtils.MoveElement(familyInstance, loGap, true);
                                    }
                                    catch (Exception ex)
                                    {
                                        string ermes = ex.Message;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex0)
            {
                string ermes = ex0.Message;
            }

            try
            {
                // Regenerates so callers that read the instance's location or orientation
                // afterwards see the rotated state.
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch (Exception ex1)
            {
                string ermes = ex1.Message;
            }
        }

        /// <summary>
        /// Returns null when no face or point is selected, when the symbol's hosting behavior is
        /// neither Face nor None, or when anything throws. oSelectedFace is reset before selection,
        /// so a caller never gets back a stale face from an earlier call.
        /// </summary>
        private FamilyInstance InsetElementPointFace(UIApplication uiApp, Autodesk.Revit.DB.Element relatedElement, FamilySymbol oFamilySymbol, XYZ point, bool top, 
            [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(null)] ref Face oSelectedFace, XYZ lineVector = null)
        {
            try
            {
                // With no direction given, the search line is vertical through the point.
                if (lineVector == null)
                    lineVector = new XYZ(0d, 0d, 1d);
                var oLine = BrinoNo.Geometry.LineUtils.NewLineUnbound(point, lineVector);
                List<Face> faces = null;
                Transform t = null;
                var oIntersectsPoints = BrinoNo.Geometry.IntersectionUtils.FindIntersectionsMethodEPP(oLine, relatedElement, ref faces, ref t);
                var relatedElementGeometryType = BrinoNo.Geometry.GeometryObjectUtils.GetElementGeometryType(relatedElement);
                Line localLine = null;
                List<XYZ> localIntersectsPoints = null;
                List<Face> lFaces = null;
                // For geometry-instance elements, the point is also mapped into the instance's
                // local space and intersected there along local +Z, not along lineVector; the
                // local faces are passed on to the selection step.
                if (relatedElementGeometryType == Geometry.ElementGeometryType.geGeometryInstance)
                {
                    var giOrigin = BrinoNo.Geometry.TransformUtils.GetInstanceTransformOrigin(relatedElement);
                    var itt = BrinoNo.Geometry.TransformUtils.GetInstanceTransform(relatedElement);
                    var giPoint = itt.Inverse.OfPoint(point);
                    localLine = BrinoNo.Geometry.LineUtils.NewLineUnbound(giPoint, new XYZ(0.0d, 0.0d, 1.0d));
                    localIntersectsPoints = BrinoNo.Geometry.IntersectionUtils.GetIntersectionsGeometryInstanceLocal(localLine, relatedElement, ref lFaces);
                }

                oSelectedFace = null;
                XYZ localSelectedPoint = null;
                GetSelectedFaceData(oIntersectsPoints, top, relatedElementGeometryType, ref lFaces, ref faces, ref oSelectedFace, ref localSelectedPoint);
                if (oSelectedFace is null | localSelectedPoint is null)
                    return null;
                var zeroPoint = new XYZ(default, default, default);
                FamilyInstance oFamilyInstance = null;
                // Face-hosted symbols go through InsetElementFace with a zero reference vector;
                // unhosted ones are placed at the selected point as non-structural instances.
                switch (BrinoNo.ElementUtils.HostUtils.GetFamilyHostingBehavior(oFamilySymbol))
                {
                    case Autodesk.Revit.DB.FamilyHostingBehavior.Face:
                        {
                            oFamilyInstance = InsetElementFace(uiApp, localSelectedPoint, zeroPoint, oSelectedFace, oFamilySymbol);
                            break;
                        }

                    case Autodesk.Revit.DB.FamilyHostingBehavior.None:
                        {
                            oFamilyInstance = BrinoNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, localSelectedPoint, oFamilySymbol, StructuralType.NonStructural);
                            break;
                        }
                }

                try
                {
                    // Regenerates so the new instance's location and orientation are current
                    // before any rotation.
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception ex1)
                {
                    string ermes = ex1.Message;
                }

                return oFamilyInstance;
            }
            catch (Exception ex0)
            {
                string ermes = ex0.Message;
            }

            return null;
        }

        /// <summary>
        /// Searches along a bounded segment from the point, running 999 units against lineVector.
        /// For example, point (0,0,10) with vector (0,0,1) gives an end at (0,0,-989). Nothing is
        /// caught here, so geometry errors reach the caller.
        /// </summary>
        private void GetInsertionData(UIApplication uiApp, Autodesk.Revit.DB.Element relatedElement, XYZ point, XYZ lineVector, ref XYZ oSelectedPoint, ref Face oSelectedFace)
        {
            var ep = point + lineVector * 999.0d * -1d;
            var oLine = BrinoNo.Geometry.LineUtils.NewLineBound(point, ep);
            List<Face> faces = null;
            Transform t = null;
            var oIntersectsPoints = BrinoNo.Geometry.IntersectionUtils.FindIntersectionsMethodEPP(oLine, relatedElement, ref faces, ref t);
            var relatedElementGeometryType = BrinoNo.Geometry.GeometryObjectUtils.GetElementGeometryType(relatedElement);
            Line localLine = null;
            List<XYZ> localIntersectsPoints = null;
            List<Face> lFaces = null;
            if (relatedElementGeometryType == Geometry.ElementGeometryType.geGeometryInstance)
            {
                var giOrigin = BrinoNo.Geometry.TransformUtils.GetInstanceTransformOrigin(relatedElement);
                var itt = BrinoNo.Geometry.TransformUtils.GetInstanceTransform(relatedElement);
                var giPoint = itt.Inverse.OfPoint(point);
                localLine = BrinoNo.Geometry.LineUtils.NewLineUnbound(giPoint, new XYZ(0.0d, 0.0d, 1.0d));
                localIntersectsPoints = BrinoNo.Geometry.IntersectionUtils.GetIntersectionsGeometryInstanceLocal(localLine, relatedElement, ref lFaces);
            }

            oSelectedFace = null;
            oSelectedPoint = null;
            // The face and point at index 0 are taken together. When there are no hits, both
            // outputs stay null.
            if (oIntersectsPoints.Count > 0)
            {
                oSelectedFace = faces[0];
                oSelectedPoint = oIntersectsPoints[0];
            }
        }

        /// <summary>
        /// Rotates inside a SubTransaction, so a Revit transaction must already be open on the
        /// active document.
        /// </summary>
        private void Rotate(UIApplication uiApp, FamilyInstance oFamilyInstance, XYZ p, double angle, Line axis)
        {
            var subTransaction = new SubTransaction(uiApp.ActiveUIDocument.Document);
            try
            {
                subTransaction.Start();
                BrinoNo.ElementUtils.TransformationUtils.RotateElement(oFamilyInstance, axis, angle, true);
                subTransaction.Commit();
                try
                {
                    uiApp.ActiveUIDocument.Document.Regenerate();
                }
                catch (Exception ex0)
                {
                    string ermes = ex0.Message;
                    string err = "";
                }
            }
            catch (Exception ex)
            {
                string ermes = ex.Message;
                // If the rotation throws while the sub-transaction is still open, the
                // sub-transaction is committed rather than rolled back.
                if (subTransaction.GetStatus() == TransactionStatus.Started)
                    subTransaction.Commit();
            }
        }

        /// <summary>
        /// Does nothing for a null instance. Otherwise it records the pair and turns the instance
        /// so its hand orientation follows the related element's location line, less any angle
        /// stored in the instance's rotation parameter. The cast to Line sits outside any try, so a
        /// related element whose location curve is not a line makes this method throw.
        /// </summary>
        private void ProceedFaceFamilyInstance(UIApplication uiApp, Autodesk.Revit.DB.Element relatedElement, FamilyInstance oFamilyInstance, BrinoNo.ElementExtentions.StorageClasses.InsertedElementData oElementSet, 
            ParameterChanger oParameterChanger, bool rewriteParameters)
        {
            if (oFamilyInstance != null)
            {
                oElementSet.AddItem(relatedElement, oFamilyInstance);
                var line = (Line)BrinoNo.Geometry.LocationUtils.GetLocationCurveCurve(relatedElement);
                var p = BrinoNo.Geometry.VectorUtils.GetVectorOfCurveByToPositiveDirection(line);
                var dh = BrinoNo.Geometry.VectorUtils.GetFamilyInstanceCrossProduct(oFamilyInstance);
                // Measured on the plane whose normal is the instance's cross-product vector; the
                // rotation below uses the negated vector as its axis, which turns the hand back
                // toward the line direction.
                var a = p.AngleOnPlaneTo(oFamilyInstance.HandOrientation, dh);
                try
                {
                    bool isIntanceParameter = false;
                    var fro = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(oFamilyInstance, BrinoNo.Revit.Extentions.MEP.Common.HangersManager.FamilyRotated_ParameterName, ref isIntanceParameter);
                    if (fro != null)
                    {
                        if (fro.StorageType == StorageType.Double)
                        {
                            // Only a double parameter with an Angle data type is subtracted. For
                            // example, a measured 90° with a stored 30° leaves a 60° turn.
                            if (fro.Definition.GetDataType() == SpecTypeId.Angle)
                                a -= fro.AsDouble();
                        }
                    }
                }
                catch (Exception ex)
                {
                    string ermes = ex.Message;
                }

                double a1 = BrinoNo.Revit.UnitUtilities.UnitsFromApiConversionExtensionMethods.DUT_DEGREES_AND_MINUTES_FromApi(a);
                // Skips turns of 0.001 radians or less.
                if (Math.Abs(a) > 0.001)
                {
                    var unorient = -1.0 * dh;
                    var p2 = BrinoNo.Geometry.LocationUtils.GetLocationPointPoint(oFamilyInstance);
                    var axis2 = BrinoNo.Geometry.LineUtils.NewLineUnbound(p2, unorient);
                    BrinoNo.ElementUtils.TransformationUtils.RotateElement(oFamilyInstance, axis2, a, true);
                }

                if (rewriteParameters)
                {
                    // The changer is called with both elements, and the flag records that
                    // parameters were rewritten in this pass.
                    oParameterChanger.Change(relatedElement, oFamilyInstance, true);
                    _relatedElementsParametersChanged = true;
                }
            }
        }
    }
}
