/*
 * Places instances of a chosen family type into the active Revit document from a rule parameter
 * set, working row by row through the shared _relatedElements1 table or the rows from GetRows. One
 * path splits straight MEP curves at computed points, puts a union fitting of the chosen type at
 * each cut, and then restores the connections it released. A second path passes each room in the
 * table to MyBid.AddPlintus. A third places an instance beside each hosted family instance of one
 * fixed category inside its room, then sets its phase, elevation and facing. Lengths are read in
 * document display units and converted to internal API units, and each row has its own try block
 * so one failing element does not stop the rest.
 */
using System;
using System.Linq;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.MepUtils;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using System.Collections.Generic;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.GlobalParameters;
using System.Data;
using System.Runtime.CompilerServices;
using static BrinoNo.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods;
using BrinoNo.Utilities;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace BrinoNo.Revit.Extentions.VB
{

    public partial class ElementInserRules
    {
        /// <summary>
        /// For every table element whose category pairs with the symbol's category, this splits the
        /// element's straight location line at points from GetPointsOnLineByRuleParameters and
        /// tries to place a union at each cut. Each cut runs in a SubTransaction, so the caller
        /// must already have a transaction open. Accepted fittings are recorded in oElementSet.
        /// </summary>
        private void InsetElementsSplit(
            UIApplication uiApp
            , RuleParameterSet oRuleParameterSet
            , FamilySymbol oFamilySymbol
            , InsertedElementData oElementSet)
        {
            Autodesk.Revit.DB.Document document = uiApp.ActiveUIDocument.Document;

            ParameterChanger parameterChanger = new ParameterChanger(_relatedElements1, true);

            var params1 = oRuleParameterSet;

            double _Offset = params1.GetValueDouble("Offset", 0d);
            var _Elevation = params1.GetValueDouble("Elevation", 0d);
            var _LayoutDirection = params1.GetValueDouble("LayoutDirection", 0d);
            double _SEExtension = params1.GetValueDouble("SEExtension", 0d);
            string _LayoutRule = params1.GetValueString("LayoutRule");
            string _LayoutRuleValue = params1.GetValueString("LayoutRuleValue");
            string _Justification = params1.GetValueString("Justification");

            // LayoutRule and Justification are stored as integer strings and cast to enums.
            // Conversions.ToInteger throws on non-numeric text, and because this runs outside any
            // try block, such text ends the whole method.
            var rule_String = (BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule)Conversions.ToInteger(_LayoutRule);
            var rule_JustificationMode = (BrinoNo.Revit.Extentions.InsertElements.InsertElements.Justification)Conversions.ToInteger(_Justification);
            // The direction value is rounded before the cast, and the checked cast throws
            // OverflowException if the value is outside the int range.
            BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection layoutDirection = (BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutDirection)checked((int)Math.Round(_LayoutDirection));


            double dRequest = 0d;
            int iRequest = 0;
            bool bReqIn = false;
            // Only FixedDistance and MaximumSpacing supply request values. FixedDistance parses a
            // length, so "500" gives dRequest 500, which is converted further down. MaximumSpacing
            // parses an integer and sets bReqIn. Any other rule leaves dRequest at 0, iRequest at
            // 0 and bReqIn false.
            switch (rule_String)
            {
                case BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.FixedDistance:
                    dRequest = Conversions.ToDouble(_LayoutRuleValue);
                    break;

                case BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.MaximumSpacing:
                    iRequest = Conversions.ToInteger(_LayoutRuleValue);
                    bReqIn = true;
                        break;
            }
            double _offset = _SEExtension;
            double _seExtension = _SEExtension;
            double offsetApi = _offset.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            double seExtensionApi = _seExtension.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            double dRequestApi = dRequest.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            double elevationApi = _Elevation.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            // The rule's Offset, once converted, is the distance each split point is pushed
            // sideways from the line along normal1.
            double inContactApi = _Offset.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
            foreach (System.Data.DataRow rows1 in this._relatedElements1.Rows)
            {
                try
                {
                    Element elemen = (Element)rows1["ElementObject"];
                    bool bProceed = false;
                    // The symbol category and the element category must match one of four fixed
                    // pairs. Any other combination leaves bProceed false, and the row is skipped.
                    if (oFamilySymbol.Category.Id.IntegerValue == -2008010)
                    {
                        if (elemen.Category.Id.IntegerValue == -2008000)
                            bProceed = true;
                    }
                    if (oFamilySymbol.Category.Id.IntegerValue == -2008049)
                    {
                        if (elemen.Category.Id.IntegerValue == -2008044)
                            bProceed = true;
                    }
                    if (oFamilySymbol.Category.Id.IntegerValue == -2008126)
                    {
                        if (elemen.Category.Id.IntegerValue == -2008130)
                            bProceed = true;
                    }
                    if (oFamilySymbol.Category.Id.IntegerValue == -2008128)
                    {
                        if (elemen.Category.Id.IntegerValue == -2008132)
                            bProceed = true;
                    }
                    if (!bProceed)
                    {
                        continue;
                    }
                    ElementInfo elemenInfo = new ElementInfo(elemen);
                    elemenInfo.SetLevelObjectByName();
                    var level = elemenInfo.LevelObject;
                    object oOffset = ParameterUtilsAc.GetParameterValue(elemen, (BuiltInParameter)(-1001364));
                    if (oOffset == null)
                        oOffset = ParameterUtilsAc.GetParameterValue(elemen, (BuiltInParameter)(-1114132));
                    double curveOffset = 0d;
                    if (oOffset != null)
                        curveOffset =Conversions.ToDouble(oOffset);
                    // Only elements of the active document are processed. Elements without a
                    // location curve are skipped.
                    if (!DocumentUtils.IsActiveUIDocument(uiApp, elemen.Document))
                    {
                        continue;
                    }
                    if (elemen.Location == null)
                    {
                        continue;
                    }
                    if (!(elemen.Location is LocationCurve))
                    {
                        continue;
                    }
                    // The recalculated location curve is cloned, so later splits do not change
                    // curve1. startPoint, endPoint, direction and the curve given to
                    // ProceedConnect2Category therefore all describe the original unsplit line.
                    // Arcs and other non-line curves are skipped.
                    Autodesk.Revit.DB.Curve curve1 = BrinoNo.ElementUtils.GeometryUtils.LocationExtensionUtils.GetLocationCurveCurveRecalculated(elemen).Clone();
                    if (!(curve1 is Autodesk.Revit.DB.Line))
                    {
                        continue;
                    }

                    Autodesk.Revit.DB.XYZ startPoint = BrinoNo.Geometry.CurveUtils.GetEndPoint(curve1, 0);
                    XYZ endPoint = BrinoNo.Geometry.CurveUtils.GetEndPoint(curve1, 1);
                    Autodesk.Revit.DB.XYZ direction = (BrinoNo.Geometry.CurveUtils.GetEndPoint(curve1, 1) - BrinoNo.Geometry.CurveUtils.GetEndPoint(curve1, 0)).Normalize();
                    // normal1 is horizontal and perpendicular to the line. For example, direction
                    // (1,0,0) × (0,0,1) = (0,-1,0).
                    XYZ normal1 = direction.CrossProduct(new XYZ(0.0, 0.0, 1.0)).Normalize();

                    double firstOutValue = 0d;
                    double secondOutValue = 0d;
                    List<Autodesk.Revit.DB.XYZ> pointsOnLine = GetPointsOnLineByRuleParameters(elemen, curve1, offsetApi, seExtensionApi,
                            bReqIn, iRequest,
                            dRequestApi, rule_JustificationMode, ref firstOutValue, ref secondOutValue);
                    // A null point list means this element gets no cuts.
                    if (pointsOnLine == null)
                    {
                        continue;
                    }
                    // The points are ordered by distance from startPoint, so cuts run from the
                    // start toward the end.
                    List<XYZ> sortedPoints = pointsOnLine
                        .Select((XYZ p1) => new ItemAndSortKey<XYZ, double>(p1, GeometryUtils.Lenght(startPoint, p1)))
                        .OrderBy((ItemAndSortKey<XYZ, double> c) => c.sortKey)
                        .Select((ItemAndSortKey<XYZ, double> c) => c.item)
                        .ToList();


                    var mepCurveDisconnectList = new List<Element>();

                    // This collects the connections made along the curve. Points for which
                    // Check_Connctor_Is_SSK is true are dropped from the cut list. Every collected
                    // connection is disconnected before any split, and Reconnect restores them at
                    // the end.
                    List<ConnectorConnectedToElementConnector> oListredySetConnectors = MepCurveUtils.GetMepCurvesSideElementsWithInCurveConnectorType((MEPCurve)elemen);

                    if (CollectionUtils.IsNullOrEmptyIList(oListredySetConnectors) == false)
                    {
                        sortedPoints.RemoveAll((Autodesk.Revit.DB.XYZ item) => MepCurveUtils.Check_Connctor_Is_SSK(ref oListredySetConnectors, item));
                        foreach (var connector in oListredySetConnectors)
                        {
                            connector.Disconect();
                        }
                        // The original curve is the first entry in the list of pieces handed to
                        // Reconnect.
                        mepCurveDisconnectList.Add(elemen);
                    }

                    foreach (Autodesk.Revit.DB.XYZ item5 in sortedPoints)
                    {
                        // Example: a point (10,0,0) with normal (0,-1,0) and inContactApi 0.5
                        // gives targetPoint (10,-0.5,0).
                        Autodesk.Revit.DB.XYZ targetPoint = item5 + normal1 * inContactApi;
                        Autodesk.Revit.DB.FamilyInstance tnew = null;
                        Autodesk.Revit.DB.Element elem1 = null;
                        List<Autodesk.Revit.DB.Connector> newConectors = null;
                        // The document is regenerated so the next split sees the geometry left by
                        // the previous one.
                        DocumentRefreshUtils.RegenerateDocument(document);

                        newConectors = null;
                        // The sub-transaction lets a rejected union or an exception roll back the
                        // split together with the fitting, which leaves the element whole at that
                        // point.
                        SubTransaction subT1 = new SubTransaction(document);
                        subT1.Start();
                        try
                        {
                            elem1 = BrinoNo.ElementUtils.GeometryUtils.LocationExtensionUtils.SplitElement(elemen, targetPoint);
                            // The new piece is tracked only when connections were collected,
                            // because Reconnect runs only in that case.
                            if (elemen != null && elem1 != null && CollectionUtils.IsNullOrEmptyIList(oListredySetConnectors) == false)
                            mepCurveDisconnectList.Add(elem1);
                            DocumentRefreshUtils.RegenerateDocument(document);
                            // A union is made only when exactly two connectors sit at the cut.
                            // Otherwise tnew stays null while unionAccepted stays true, so the
                            // split is committed without a fitting.
                            List<Autodesk.Revit.DB.Connector> connectorsAtPoint3 = ConnectorUtils.GetConnectorsAtPoint(document, targetPoint);
                            bool unionAccepted = true;
                            if (connectorsAtPoint3 != null && connectorsAtPoint3.Count == 2)
                            {
                                tnew = FittingUtils.NewUnionFitting(document, connectorsAtPoint3[0],
                                    connectorsAtPoint3[1], direction);
                                DocumentRefreshUtils.RegenerateDocument(document);
                                // CheckUnionConnectors fills newConectors. A false result marks
                                // the union as rejected, and the split is rolled back.
                                if (!MepCurveUtils.CheckUnionConnectors(ref tnew, (MEPCurve)elemen, ref newConectors))
                                {
                                    DocumentRefreshUtils.RegenerateDocument(uiApp);
                                    tnew = null;
                                    unionAccepted = false;
                                }
                                if (tnew != null)
                                {
                                    // The union is switched to the requested family type, moved by
                                    // a zero vector, and the document is regenerated.
                                    ElementInfoUtils.ChangeTypeId<Autodesk.Revit.DB.FamilyInstance>(ref tnew, oFamilySymbol.Id);
                                    ElementTransformUtils.MoveElement(document, tnew.Id, XYZ.Zero);
                                    DocumentRefreshUtils.RegenerateDocument(document);
                                }
                            }

                            if (unionAccepted)
                                subT1.Commit();
                            else
                                subT1.RollBack();
                        }
                        catch (Exception ex1)
                        {
                            ProjectData.SetProjectError(ex1);
                            Exception ex = ex1;
                            subT1.RollBack();
                            ProjectData.ClearProjectError();
                        }


                        DocumentRefreshUtils.RegenerateDocument(uiApp);
                        // Only a surviving fitting is recorded, together with its connectors. Only
                        // then does elemen become the new piece, so the next point is split on
                        // that piece. After a cut without a fitting, the next point is split on
                        // the same element.
                        if (tnew != null)
                        {
                            DocumentRefreshUtils.RegenerateDocument(uiApp);
                            var eltem = oElementSet.AddItem(elemen, tnew);
                            eltem.Connectors = newConectors;

                            try
                            {
                                elemen = elem1;
                            }
                            catch (Exception ex2)
                            {
                                ProjectData.SetProjectError(ex2);
                                Exception ex = ex2;
                                ProjectData.ClearProjectError();
                            }
                            // ProceedConnect2Category receives the original unsplit curve, not the
                            // current piece.
                            ProceedConnect2Category(ref tnew, oRuleParameterSet, curve1);
                        }
                    }
                   // After all cuts, any connectors found at the original end points are connected
                   // again.
                   ConnectorUtils.ConnectAtPoint(document, startPoint);
                    ConnectorUtils.ConnectAtPoint(document, endPoint);

                    // The released connections are restored against the original curve and each
                    // tracked piece, but only when both lists are non-empty.
                    if (CollectionUtils.IsNullOrEmptyIList(mepCurveDisconnectList) == false && CollectionUtils.IsNullOrEmptyIList(oListredySetConnectors) == false)
                    {
                         ConnectorConnectedToElementConnector.Reconnect(oListredySetConnectors, mepCurveDisconnectList);
                    }
                }
                catch (Exception ex5)
                {
                    ProjectData.SetProjectError(ex5);
                    Exception ex = ex5;
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Each table row holds a SpatialElement that is passed to MyBid.AddPlintus with the
        /// symbol, the converted elevation and the negated offset. For example, Offset 20 becomes
        /// -20 before conversion. A row whose object is not a SpatialElement throws on the cast and
        /// is skipped by the catch.
        /// </summary>
        private void InsetElementsPlintus_new(
            UIApplication uiApp
            ,InsertedElementData oElementSet
            ,FamilySymbol oFamilySymbol
            , RuleParameterSet oRuleParameterSet)
        {
            var p = oRuleParameterSet;
            double _Elevation = p.GetValueDouble("Elevation", 0d);
            double _dist2Sqr = p.GetValueDouble("Offset", 0d) * -1;

            foreach (DataRow row in this._relatedElements1.Rows)
            {
                try
                {
                    SpatialElement roomObject = (SpatialElement)row["ElementObject"];
                    if(DocumentUtils.IsActiveUIDocument(_uiApp ,roomObject.Document) == false)
                    {
                        continue;
                    }
                    MyBid.AddPlintus(uiApp, roomObject, oFamilySymbol, _Elevation.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document), _dist2Sqr.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document), oElementSet, p);
                }
                catch (Exception ex3)
                {
                    ProjectData.SetProjectError(ex3);
                    Exception ex = ex3;
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// For every qualifying hosted instance in the rows from GetRows, this places one instance
        /// of the symbol beside it, inside its room. It then copies the phase, sets the elevation
        /// and turns the new instance to face into the room.
        /// </summary>
        private void InsetElementsNearDoors_new(
            UIApplication uiApp,
            InsertedElementData oElementSet,
            FamilySymbol oFamilySymbol, 
            RuleParameterSet oRuleParameterSet)
        {
            // This 50 mm probe distance is used to check that a spot just past the placement point
            // still lies within the room boundary line.
            double outerCheckDistance = BrinoNo.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.DUT_MILLIMETERS_ToApi(50d);
            List<System.Data.DataRow> dataRows = null;
            try
            {
                // The symbol must belong to the active document. Otherwise a message is shown and
                // nothing is placed.
                if ((DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document) == false))
                {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }
                // A null row list, or any exception while checking, ends the method before
                // anything is placed.
                dataRows = GetRows();                
                if (dataRows == null)
                    return;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception ex2 = (ex);
                ProjectData.ClearProjectError();
                return;
            }

            // With zero rows lastIndex is -1, so the loop body never runs.
            int lastIndex = checked(dataRows.Count - 1);
            for (int rowIndex = 0; rowIndex <= lastIndex; rowIndex = checked(rowIndex + 1))
            {
                try
                {
                    System.Data.DataRow doorRow = dataRows[rowIndex];
                    Element elementB = GetElement(uiApp, doorRow, false);
                    if (elementB == null)
                    {
                        continue;
                    }
                    // Elements that are not FamilyInstance throw on the cast and are skipped by
                    // the catch. Instances of any category other than the fixed one are skipped.
                    FamilyInstance doorOrWindowInstance = (FamilyInstance)elementB;
                    if (doorOrWindowInstance.Category.Id.IntegerValue != -2000023)
                    {
                        continue;
                    }
                    // The host is cast to Wall, and a non-wall host throws, which skips the row.
                    Wall hostWall = (Wall)doorOrWindowInstance.Host;
                    XYZ doorWindowPos = LocationUtils.GetLocationPointPoint(doorOrWindowInstance);
                    ElementInfoCS elementInfoCS = new ElementInfoCS(doorOrWindowInstance, true);
                    // Instances that have no room or space are skipped.
                    SpatialElement roomOrSpace = ElementInfoCS.GetSpatialElement(elementInfoCS, false);
                    if (roomOrSpace == null)
                    {
                        continue;
                    }

                    FamilyInstance storedNewFamilyInstance = null;
                    double lightOffset = oRuleParameterSet.GetValueDouble("Offset", 0d);
                    lightOffset = lightOffset.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                    double doorWindowHeigh = 0d;
                    double doorWindowWidth = 0d;
                    BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetWidthAndHeight(doorOrWindowInstance, ref doorWindowWidth, ref doorWindowHeigh);
                    XYZ direction = null;
                    // lineTemp is the room boundary line along the host wall. If there is no such
                    // line, the row is skipped.
                    var lineTemp = BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetBoundaryLineFull(roomOrSpace, hostWall);
                    if (lineTemp == null)
                        continue;
                    // The placement direction is the reversed hand orientation.
                    direction = doorOrWindowInstance.HandOrientation.Normalize() * -1.0;

                    // Example: a centre at (0,0,0), hand (1,0,0), width 3 and offset 0.5 give
                    // direction (-1,0,0) and placementPoint (-2,0,0), which is half the width plus
                    // the offset from the centre.
                    XYZ placementPoint = doorWindowPos + direction * (doorWindowWidth / 2d + lightOffset);
                    XYZ projectionPoint = ProjectionUtils.GetPointProjected(lineTemp, doorWindowPos);
                    FamilyHostingBehavior hostingType = HostUtils.GetFamilyHostingBehavior(oFamilySymbol);


                    // If the projection of the instance onto the boundary line lies outside the
                    // room, nothing is created, and storedNewFamilyInstance stays null so the rest
                    // of the row is skipped.
                    if (SpatialElementUtils.IsPointInSpatialElement(roomOrSpace, projectionPoint, true))
                    {
                        XYZ pointOuter = placementPoint + direction * outerCheckDistance;
                        // If the probe point falls outside the bounds of lineTemp, the row is
                        // skipped.
                        if (PointUtils.IsPointInBoundLimits(pointOuter, lineTemp))
                        {
                            // Face-hosted families go through InsetElementFace with the elevation
                            // already converted. All other families are created on the host wall
                            // at the room's level as non-structural.
                            if (hostingType == FamilyHostingBehavior.Face)
                            {
                                double elevation = oRuleParameterSet.GetValueDouble("Elevation", 0d);
                                elevation = elevation.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                                InsetElementFace(uiApp, oFamilySymbol, hostWall, placementPoint, roomOrSpace, elevation, lineTemp, ref storedNewFamilyInstance);
                            }
                            else
                            {
                                storedNewFamilyInstance = BrinoNo.ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, placementPoint, oFamilySymbol, hostWall, LevelUtils.Level(roomOrSpace), StructuralType.NonStructural);
                            }

                            // Regeneration failures here are recorded and ignored.
                            try
                            {
                                uiApp.ActiveUIDocument.Document.Regenerate();
                            }
                            catch (Exception ex2)
                            {
                                ProjectData.SetProjectError(ex2);
                                Exception ex = ex2;
                                ProjectData.ClearProjectError();
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    if (storedNewFamilyInstance != null)
                    {
                        try
                        {
                            // The new instance takes the created phase of the source instance. If
                            // that fails, the exception is recorded and placement continues.
                            Phase parameterValue = PhaseUtils.GetPhase(doorOrWindowInstance);

                            storedNewFamilyInstance.get_Parameter(BuiltInParameter.PHASE_CREATED).Set(parameterValue.Id);
                        }
                        catch (Exception ex3)
                        {
                            ProjectData.SetProjectError(ex3);
                            Exception ex = ex3;
                            ProjectData.ClearProjectError();
                        }
                        DocumentRefreshUtils.RegenerateDocument(uiApp);
                        // The pair is recorded before the elevation and facing are adjusted.
                        oElementSet.AddItem(doorOrWindowInstance, storedNewFamilyInstance);
                        // For non-face families the elevation is set on a built-in parameter, but
                        // only if the parameter exists and stores a double. The value is converted
                        // with that parameter's own unit rather than the document length unit.
                        if (hostingType != FamilyHostingBehavior.Face)
                        {
                            Parameter parameter = storedNewFamilyInstance.get_Parameter((BuiltInParameter)(-1001360));
                            if (parameter != null)
                            {
                                if (parameter.StorageType == StorageType.Double)
                                {
                                    double elevation = oRuleParameterSet.GetValueDouble("Elevation", 0d);
                                    elevation = elevation.Parameter_DUT_ToApi(parameter);
                                    parameter.Set(elevation);
                                }
                            }
                        }

                        DocumentRefreshUtils.RegenerateDocument(uiApp);

                        // Only wall-hosted families go through FlipIfNeeded, which is given the
                        // wall width.
                        if(hostingType == FamilyHostingBehavior.Wall)
                            FlipIfNeeded(storedNewFamilyInstance, roomOrSpace, hostWall.Width);
                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception ex4)
                        {
                            ProjectData.SetProjectError(ex4);
                            Exception ex = ex4;
                            ProjectData.ClearProjectError();
                        }
                        doorWindowPos = LocationUtils.GetLocationPointPoint(storedNewFamilyInstance);
                        // The probe point lies one internal unit (one foot) along
                        // FacingOrientation. If it is outside the room, both facing and hand are
                        // flipped so the instance faces inward.
                        XYZ xyzPlus1 = doorWindowPos + storedNewFamilyInstance.FacingOrientation * 1.0;
                        if (!SpatialElementUtils.IsPointInSpatialElement(roomOrSpace, xyzPlus1, true))
                        {
                            storedNewFamilyInstance.flipFacing();
                            storedNewFamilyInstance.flipHand();
                        }
                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception ex5)
                        {
                            ProjectData.SetProjectError(ex5);
                            Exception ex = ex5;
                            ProjectData.ClearProjectError();
                        }
                    }
                }
                catch (Exception ex6)
                {
                    ProjectData.SetProjectError(ex6);
                    Exception ex = ex6;
                    ProjectData.ClearProjectError();
                }
            }
        }

    }

}
