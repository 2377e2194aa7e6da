/*
 * Places family instances or groups next to related elements, such as radiators under windows,
 * fixtures on ceilings and groups at location points, using the rows of the shared
 * _relatedElements1 table that the partial class fills elsewhere. The window path reads rule
 * parameters and converts lengths to internal units. It loads per-window radiator data, then for
 * each window either creates a radiator or retypes the one already found there. Afterwards it
 * writes heating values, moves the radiator toward the wall, and finally serializes the radiator
 * persistence data. After placement, a ParameterChanger copies values from each related element
 * onto the new instance and sets _relatedElementsParametersChanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using BrinoNo.Revit.UnitUtilities;
using Heating = BrinoNo.Revit.Extentions.Calculate.Heating;

namespace BrinoNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : Extentions.InsertElements.InsertElements.ElementInserRules
    {
        #region Methods

        /// <summary>
        /// Inserts or updates radiators for the windows in the related-elements table, sizing them
        /// by required power and recording each radiator-window pair with the serialized rule set.
        /// It stops early, with no changes, when project information is not accessible or the
        /// symbol's document is not the active UI document. The whole body sits in a try, so an
        /// exception at any step ends the run without further work.
        /// </summary>
        private void InsetElementsUnderWindowsPower_new1(UIApplication uiApp,
            ElementExtentions.StorageClasses.InsertedElementData oElementSet,
            FamilySymbol oFamilySymbol,
            Extentions.Common.Serializations.RuleParameters.RuleParameterSet oRuleParameterSet, string oHostType)
        {
            // control the calculation of the heat loss of the rooms
            try
            {
                // The helper receives true as its second argument; when it returns false, nothing
                // is inserted.
                if (!Extentions.Utilities.GlobalErrorHandler.IsProjectInformationAccesibile(oFamilySymbol.Document, true)) return;

                // Window is the default host type, used when the caller passes no host type name.
                var hostType = InsertElements.ByCategory.RulesConfiguration.HostType.Window;
                if (!string.IsNullOrEmpty(oHostType))
                    hostType = TranslateHostTypeName(oHostType);

                // calculate power
                var encounteredError = true;

                // Default not controling parameter existence
                var activeHasSpatialElementParameter = false;

                // Radiators are created in the active document, so a symbol from another document
                // shows message100 and stops the run.
                if (!DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document))
                {
                    UtilitiesVB.ShowMessage("message100");
                    return;
                }

                // All insertion work is inside this branch, so it only runs when the document's
                // display unit system is IMPERIAL.
                if (oFamilySymbol.Document.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    // heating

                    var dataRows = GetRows();
                    // Collects the window instances from the table's ElementObject column, which
                    // must hold FamilyInstance objects for this cast.
                    var windows = new List<Element>();
                    foreach (DataRow dr in dataRows)
                    {
                        var window = (FamilyInstance) dr["ElementObject"];
                        // A row from a document other than the symbol's document is still added
                        // when the host type is Window; for any other host type, message001 is
                        // shown and the whole run stops.
                        if (!DocumentUtils.IsActiveUIDocument(oFamilySymbol.Document,
                            window.Document))
                            if (hostType == InsertElements.ByCategory.RulesConfiguration.HostType.Window)
                            {
                            }
                            else
                            {
                                UtilitiesVB.ShowMessage("message001");
                                return;
                            }
                        Heating.RadiatorParameters.AddWindow(ref windows, window);
                    }


                    // Prepare Radiator parameters calculation
                    var radiatorParameters = new Heating.RadiatorParameters(uiApp.ActiveUIDocument.Document);

                    // document Information
                    var linkedDocumentInformation =
                        ElementExtentions.DocumentInfo.GetLinkedDocumentsInformation(oFamilySymbol.Document);
                    // The same linked-document information is shared by the radiator parameters,
                    // the persistence data and the later wall-insertion calls.
                    radiatorParameters.LinkedDocumentInformationData = linkedDocumentInformation;

                    // just power
                    radiatorParameters.JustPower = true;

                    // Radiator persistence
                    radiatorParameters.InsertedRadiatorDataPersistenceData =
                        Heating.InsertedRadiatorDataPersistence2.Init(uiApp.ActiveUIDocument.Document,
                            linkedDocumentInformation, true);
                    // Existing radiator positions are corrected before GetData reads them, so that
                    // matching a window to a radiator already there uses up-to-date locations.
                    radiatorParameters.InsertedRadiatorDataPersistenceData.CorrectRadiatorsPositions();

                    // Load Data
                    List<Heating.RadiatorParameters.InserRadiatorData> insertRadiatorData = null;

                    // Power
                    var powerParameterName = oRuleParameterSet.GetValueString("PowerParameter");
                    // JustPower is true at this point, so by default only the power parameter
                    // named by the rule drives the sizing.
                    radiatorParameters.Power_ParameterName = powerParameterName;

                    // MinimalRadiatorWidthPercent
                    var minimalRadiatorWidthPercent = oRuleParameterSet.GetValueDouble("MinimalWidth", -100);
                    // GetValueDouble returns -100 when MinimalWidth is absent, so any negative
                    // value means the minimal width was not set and the flag below turns false.
                    var assignedMinimalRadiatorWidthPercent = true;
                    // This stays zero when no minimal width is set, and MoveRadiator then adds no
                    // extra offset beyond the window edge.
                    double sEExtensionApi = 0;
                    if (minimalRadiatorWidthPercent < 0)
                    {
                        assignedMinimalRadiatorWidthPercent = false;
                    }
                    else
                    {
                        // Justification is read here but not used in this branch.
                        var uSeX_Exteension =
                            oRuleParameterSet.GetValueDouble("SEExtension");
                        var uJustification =
                            oRuleParameterSet.GetValueString("Justification");

                        sEExtensionApi =
                            UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(uSeX_Exteension,
                                uiApp.ActiveUIDocument.Document);
                        // The delta is the extension on both sides, negated. For example, an
                        // SEExtension that converts to 0.5 internal units gives a delta of -1.0.
                        radiatorParameters.MinimalRadiatorWidthPercent_Delta = sEExtensionApi * 2 * -1;
                        radiatorParameters.MinimalRadiatorWidthPercent = minimalRadiatorWidthPercent;
                    }

                    // for pe
                    var radiator = new Heating.RadiatorParameters(uiApp.ActiveUIDocument.Document);
                    // When the chosen symbol and the first window show that an existing radiator
                    // was selected, the default power parameter replaces the rule's value in both
                    // the calculator and the stored rule set. JustPower turns false so that the TC
                    // factor, flow and pressure drops are written later.
                    if (radiator.IsRadiator(oFamilySymbol, (FamilyInstance) windows[0]))
                    {
                        // overwrite exiting Power - in the event an existing radiator was selected
                        radiatorParameters.Power_ParameterName =
                            Heating.RadiatorParameters.Power_ParameterName_Default;

                        // overwrite ruleparameteres
                        oRuleParameterSet.GetRuleParameter("PowerParameter").ValueString =
                            Heating.RadiatorParameters.Power_ParameterName_Default;

                        radiatorParameters.JustPower = false;
                    }

                    // Load Data
                    insertRadiatorData = radiatorParameters.GetData(oFamilySymbol, windows,
                        assignedMinimalRadiatorWidthPercent, assignedMinimalRadiatorWidthPercent);

                    // Change relatedElements parameters
                    var unitsInModifiedAreParameterChanger = new ParameterChanger(_relatedElements1, true);

                    // Each item pairs one window with a symbol, its recalculated power and, when a
                    // radiator already serves that window, that radiator's unique id.
                    foreach (var item in insertRadiatorData)
                    {
                        // Stays null if neither insertion branch assigns it, for example with an
                        // unhandled host type. The later try block then catches the resulting
                        // failure for this item only.
                        var radiator2 = default(FamilyInstance);
                        // in the event the window on the item has an attached radiator
                        if (string.IsNullOrEmpty(item.FoundRadiatorUid))
                            switch (hostType)
                            {
                                // Spatial-element-center hosting places the radiator through the
                                // room-based helper, which returns the instance by ref.
                                case InsertElements.ByCategory.RulesConfiguration.HostType.SpatialElementCenter:
                                    InsetUnderWindow2SpatialElement(uiApp, (FamilyInstance) item.RelatedElement,
                                        (FamilySymbol) item.FamilySymbol, oElementSet, oRuleParameterSet,
                                        ref radiator2);
                                    break;

                                // Window hosting reads the raw rule values, converts the three
                                // lengths from display units to internal units, and inserts along
                                // the wall at the window.
                                case InsertElements.ByCategory.RulesConfiguration.HostType.Window:
                                    var sEExtension =
                                        oRuleParameterSet.GetValueDouble("SEExtension");

                                    var elevation =
                                        oRuleParameterSet.GetValueDouble("Elevation");

                                    var offset = oRuleParameterSet.GetValueDouble("Offset");

                                    var justification =
                                        oRuleParameterSet.GetValueString("Justification");

                                    var layoutDirection =
                                        oRuleParameterSet.GetValueString("LayoutDirection");

                                    var sEExtensionInter =
                                        UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(sEExtension,
                                            uiApp.ActiveUIDocument.Document);

                                    var elevationInter =
                                        UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(elevation,
                                            uiApp.ActiveUIDocument.Document);

                                    var offsetInter =
                                        UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(offset,
                                            uiApp.ActiveUIDocument.Document);

                                    // Placement here always uses Center justification; any shift
                                    // to the wall's left or right edge is applied afterwards by
                                    // MoveRadiator.
                                    var justification2 =
                                        InsertElements.InsertElements.Justification.Center;

                                    // The LayoutDirection rule value must be the enum's integer as
                                    // text; Convert.ToInt32 throws on anything else.
                                    var layoutDirection2 =
                                        (InsertElements.ByCategory.RulesConfiguration.LayoutDirection)
                                        Convert.ToInt32(layoutDirection);
                                    Line curve = null;

                                    // The helper returns the new instance and the wall line it
                                    // used through ref, and the rotation below needs both.
                                    InsetElements2Wall4SpatialElement(uiApp, oElementSet,
                                        (FamilySymbol) item.FamilySymbol,
                                        sEExtensionInter, elevationInter, offsetInter, justification2,
                                        InsertElements.ByCategory.RulesConfiguration.HostType.Window,
                                        layoutDirection2, item, ref radiator2, ref curve, linkedDocumentInformation);


                                    // Regenerating before and after the rotation keeps the new
                                    // instance's location and orientation current for the rotation
                                    // and for the parameter writes that follow.
                                    DocumentRefreshUtils.RegenerateDocument(uiApp);
                                    // Turns the radiator by -π, a half turn, about the placement
                                    // line and hand orientation.
                                    TransformationUtils.RotateFamilyInstanceAlongLocationLineAndHandOrientation(_uiApp,
                                        curve, radiator2, -Math.PI);
                                    DocumentRefreshUtils.RegenerateDocument(uiApp);
                                    break;
                            }
                        else
                        {
                            // An existing radiator is looked up by its unique id and switched to
                            // the item's symbol instead of placing a new one; if the lookup
                            // returns null, the type change is skipped.
                            radiator2 = (FamilyInstance) CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document,
                                item.FoundRadiatorUid);
                            // ChangeTypeId takes the instance by ref, so radiator2 refers to the
                            // retyped instance afterwards.
                            if (radiator2 != null) ElementInfoUtils.ChangeTypeId<FamilyInstance>(ref radiator2, item.FamilySymbol.Id);
                            DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);
                        }

                        // Power and more
                        try
                        {
                            // A second calculator is built from the placed radiator itself, so
                            // that flow and pressure drops come from that instance's own type
                            // data.
                            var radiator3 = new Heating.RadiatorParameters(radiator2, true);

                            if (unitsInModifiedAreParameterChanger != null)
                            {
                                // change ParametersRelatedElements
                                unitsInModifiedAreParameterChanger.Change(item.RelatedElement, radiator2, true);
                                // Setting this flag records that related-element values were
                                // written during this run.
                                _relatedElementsParametersChanged = true;
                            }

                            // The rule set is serialized after any overwrite of PowerParameter
                            // above, so the stored rule matches what was used for this radiator.
                            var serializedRule = Utilities.Serializer.SerializeXml(oRuleParameterSet);
                            // Persistation
                            radiatorParameters.AddInsertedRadiatorData(radiator2, item.RelatedElement, serializedRule);

                            // Heating values are only written when an existing radiator was
                            // selected. Each write has its own try, so a missing parameter on the
                            // family skips only that value.
                            if (!radiatorParameters.JustPower)
                            {
                                // TC Factor
                                var flow = radiator3.GetFlow(item.RecalculatedPower);
                                try
                                {
                                    (radiator2).SetParameterValue(Heating.RadiatorParameters.FactorTC_ParameterName,
                                        item.FactorTC);
                                }
                                catch (Exception ex)
                                {
                                }

                                // Flow
                                try
                                {
                                    (radiator2).SetParameterValue(Heating.RadiatorParameters.Flow_ParameterName, flow);
                                    // Resgeneration
                                    try
                                    {
                                        // The document is regenerated right after the flow value
                                        // is written and before the pressure drops are set.
                                        uiApp.ActiveUIDocument.Document.Regenerate();
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                catch (Exception ex)
                                {
                                }

                                try
                                {
                                    // The R pressure drop is computed from the same flow value
                                    // that was written above, not read back from the instance.
                                    var pressureDrop = radiator3.GetPressureDropR(flow);
                                    (radiator2).SetParameterValue(
                                        Heating.RadiatorParameters.PressureDropR_ParameterName, pressureDrop);
                                }
                                catch (Exception ex)
                                {
                                }

                                try
                                {
                                    // The V pressure drop uses that same flow, in the same way as
                                    // the R value.
                                    var pressureDrop = radiator3.GetPressureDropV(flow);
                                    (radiator2).SetParameterValue(
                                        Heating.RadiatorParameters.PressureDropV_ParameterName, pressureDrop);
                                }
                                catch (Exception ex)
                                {
                                }

                                // Resgeneration
                                try
                                {
                                    // A last regenerate after the heating values, before
                                    // MoveRadiator changes the radiator's position.
                                    uiApp.ActiveUIDocument.Document.Regenerate();
                                }
                                catch (Exception ex)
                                {
                                }
                            }

                            // Move Radiator
                            MoveRadiator(oRuleParameterSet, radiator2, item, sEExtensionApi);
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    // Data Persistence
                    radiatorParameters.InsertedRadiatorDataPersistenceData.Serialize(false);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shifts a radiator along its nearest wall so that its edge lines up with the window edge
        /// plus the extension, for WallLeft or WallRight justification only. The wall direction
        /// (negated for WallLeft) moves the point half the window width from the radiator location.
        /// The radiator bounding-box point nearest that spot is then moved to spot + direction·see.
        /// For example, with a window width of 4, see 0.5 and a nearest box point 1.5 from the
        /// location, the target is 2.5 away and the radiator moves 1.0.
        /// </summary>
        private void MoveRadiator(Extentions.Common.Serializations.RuleParameters.RuleParameterSet oRuleParameterSet,
            FamilyInstance radiator, Heating.RadiatorParameters.InserRadiatorData item, double see)
        {
            // position the Radiator
            try
            {
                // Justification is stored as the enum's integer in text form.
                var relativeToWall = oRuleParameterSet.GetValueString("Justification");
                var justification = (InsertElements.InsertElements.Justification) Convert.ToInt32(relativeToWall);
                if (justification == InsertElements.InsertElements.Justification.WallRight |
                    justification == InsertElements.InsertElements.Justification.WallLeft)
                {
                    // Regenerates first so the radiator's location and bounding box reflect the
                    // placement and rotation done earlier.
                    DocumentRefreshUtils.RegenerateDocument(_uiApp.ActiveUIDocument.Document);
                    var eInfoCS = new ElementInfoCS(radiator, true);
                    // The radiator's own room or space supplies the boundary curves used to find
                    // the wall it stands at.
                    var SE = ElementInfoCS.GetSpatialElement(eInfoCS, false);
                    var point = radiator.GetLocationPointPoint(); //Radiator location
                    var wallCurve =
                        RoomWalls.GetBoundaryCurveAtPointNearest(SE, point); // Wall curve
                    // Only straight boundary segments are handled; the radiator stays where it is
                    // when the nearest curve is not a Line.
                    if (wallCurve is Line)
                    {
                        // compute the new Point on the Wall - left or right
                        var line = (Line) wallCurve;
                        var vector = line.GetVectorOfCurve();

                        if (justification == InsertElements.InsertElements.Justification.WallLeft)
                            vector = vector.Negate();

                        // The unbound line through the radiator location in the wall direction is
                        // used to project the bounding box onto the wall axis.
                        var line2 = LineUtils.NewLineUnbound(point, vector);
                        var window = (FamilyInstance) item.RelatedElement;
                        double width = 0, height = 0;
                        // Width comes from the related window, so the radiator edge is aligned
                        // with the window edge rather than with the radiator's own width.
                        RoomWalls.GetWidthAndHeight(window, ref width, ref height);
                        var boundingBoxPoints = radiator.GetBoundingBoxPointsOnCurve(line2);
                        var pointOnWall = point + vector * width / 2;
                        // Sorts the projected box points by distance to the window-edge point and
                        // keeps the closest one, which is the radiator edge on that side.
                        var bla = boundingBoxPoints.Select(c => new
                            {itemp = c, dis = c.DistanceTo(pointOnWall)}).OrderBy(c => c.dis)
                            .Select(c => c.itemp);
                        var pointOnWallLeft = bla.FirstOrDefault();

                        var newPointOnCurve =
                            pointOnWall + (vector * see);
                        // vector heading away from the Wall
                        var newVector = newPointOnCurve - pointOnWallLeft;
                        // The move vector runs from the radiator's current edge to the target
                        // point on the wall axis.
                        radiator.MoveElement(newVector, true);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Parameterless constructor; _uiApp and _controler stay unset until assigned elsewhere.
        /// </summary>
        public ElementInserRules()
        {
        }

        /// <summary>
        /// Stores the application and controller used by the instance methods; MoveRadiator and the
        /// related-element loops read _uiApp.
        /// </summary>
        public ElementInserRules(UIApplication uiApp, InsertElementsControler controler)
        {
            _uiApp = uiApp;
            _controler = controler;
        }

        /// <summary>
        /// Static factory that only wraps the two-argument constructor.
        /// </summary>
        public static ElementInserRules init(UIApplication uiApp, InsertElementsControler controler)
        {
            var eir = new ElementInserRules(uiApp, controler);
            return eir;
        }

        /// <summary>
        /// Places one ceiling-hosted instance per related element, skipping elements whose document
        /// is not the active UI document, such as linked elements. It then copies related-element
        /// values onto each instance created. A failure on one row is caught so the remaining rows
        /// are still processed.
        /// </summary>
        public void InsetElementsCeiling(UIApplication uiApp, FamilySymbol oFamilySymbol,
            ElementExtentions.StorageClasses.InsertedElementData oElementSet,
            Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem
                oRulesConfigurationItem)
        {
            // Change relatedElements parameters
            var unitsInModifiedAreParameterChanger =
                new ParameterChanger(_relatedElements1, true);

            // main
            foreach (DataRow dr in _relatedElements1.Rows)
                try
                {
                    // The ElementObject column must hold an Element; other values make the cast
                    // throw and skip the row.
                    var relatedElement = (Element) dr["ElementObject"];
                    if (!DocumentUtils.IsActiveUIDocument(_uiApp, relatedElement.Document))
                        continue;
                    FamilyInstance oFamilyInstance = null;
                    InsetElementsCeiling(uiApp, relatedElement, oFamilySymbol, oElementSet, oRulesConfigurationItem,
                        ref oFamilyInstance);
                    // Values are copied only when the ceiling overload actually produced an
                    // instance, since it returns early without one.
                    if (unitsInModifiedAreParameterChanger != null && oFamilyInstance != null)
                    {
                        unitsInModifiedAreParameterChanger.Change(relatedElement, oFamilyInstance, true);
                        _relatedElementsParametersChanged = true;
                    }
                }
                catch (Exception ex)
                {
                }
        }

        /// <summary>
        /// Places one group of the given type at each related element's location point, skipping
        /// elements outside the active UI document. An exception in one row does not stop the
        /// others.
        /// </summary>
        public void InsetElementsLocationPoint(UIApplication uiApp, GroupType oGroupType,
            ElementExtentions.StorageClasses.InsertedElementData oElementSet)
        {
            // main
            foreach (DataRow dr in _relatedElements1.Rows)
                try
                {
                    var relatedElement = (Element) dr["ElementObject"];
                    if (!DocumentUtils.IsActiveUIDocument(_uiApp, relatedElement.Document))
                        continue;

                    InsetElementLocationPoint(uiApp, relatedElement, oGroupType, oElementSet);
                }
                catch (Exception ex)
                {
                }
        }

        /// <summary>
        /// Places a group at the element's location point in the active document and records the
        /// element-group pair. Elements without a location point return without placing anything.
        /// </summary>
        public void InsetElementLocationPoint(UIApplication uiApp, Element relatedElement, GroupType oGroupType,
            ElementExtentions.StorageClasses.InsertedElementData oElementSet)
        {
            // Get Window Location
            var point = relatedElement.GetLocationPointPoint();
            if (point == null) return;

            var group = uiApp.ActiveUIDocument.Document.Create.PlaceGroup(point, oGroupType);
            // fill lits
            oElementSet.AddItem(relatedElement, group);
        }

        /// <summary>
        /// Hosts one instance on the ceiling above the element's location point, searching through
        /// the element's room or, failing that, its space. Plumbing-fixture rules place a
        /// face-based instance on the ceiling face, oriented by the face's first derivative at the
        /// projected point. Every other case places a point instance hosted on the element found as
        /// roomObject. The created instance is returned through the ref parameter and recorded in
        /// oElementSet.
        /// </summary>
        public void InsetElementsCeiling(UIApplication uiApp, Element element, FamilySymbol oFamilySymbol,
            ElementExtentions.StorageClasses.InsertedElementData oElementSet,
            [Optional] [DefaultParameterValue(null)]
            Extentions.InsertElements.ByCategory.RulesConfiguration.RulesConfigurationItem oRulesConfigurationItem,
            [Optional] [DefaultParameterValue(null)] ref FamilyInstance oFamilyInstance)
        {
            // Get Window Location
            var locationPoint = element.GetLocationPointPoint();
            // in the event the window has no location
            if (locationPoint == null) return;

            // The point is lifted 0.01 internal units above the location point; this lifted point
            // is both the ceiling search point and the point projected onto the face.
            var locationPointCeiling = new XYZ(locationPoint.X, locationPoint.Y, locationPoint.Z + 0.01);

            // Get Room
            Element roomObject = null;
            XYZ intersectPoint = null;
            Face face = null;
            var elementInfoCs = new ElementInfoCS(element, true);
            Element spatialElement = elementInfoCs.Room;
            if (spatialElement == null) spatialElement = elementInfoCs.Space;
            // An element in neither a room nor a space gets no instance, and oFamilyInstance is
            // left as passed.
            if (spatialElement == null) return;
            RoomWalls.GetCeilingAtPoint(uiApp, (SpatialElement) spatialElement, locationPointCeiling, ref roomObject,
                ref intersectPoint, ref face);

            // in the event no roomObject could be recovered
            if (roomObject == null) return;

            // Face.Project gives both the 3D point used for placement and the UV point needed for
            // the face derivatives below.
            var intersectionResult = face.Project(locationPointCeiling);
            intersectPoint = intersectionResult.XYZPoint;

            // Insert rules
            CreateElementUtils.CreateFamilyInstanceUtils.ActivateSymbolIfNeeded(oFamilySymbol);
            // InsertFamilyType decides the placement mode; a null configuration item always gets
            // the hosted point placement.
            if (oRulesConfigurationItem != null && oRulesConfigurationItem.InsertFamilyType ==
                Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.PlumbingFixture)
                oFamilyInstance = uiApp.ActiveUIDocument.Document.Create.NewFamilyInstance(face, intersectPoint,
                    face.ComputeDerivatives(intersectionResult.UVPoint).BasisX.Normalize(),
                    oFamilySymbol);
            else
                oFamilyInstance = uiApp.ActiveUIDocument.Document.Create.NewFamilyInstance(intersectPoint,
                    oFamilySymbol,
                    roomObject, StructuralType.NonStructural);
            // A regenerate failure is caught so that the created instance is still recorded.
            try
            {
                uiApp.ActiveUIDocument.Document.Regenerate();
            }
            catch (Exception ex)
            {
            }

            // Records the pair so the caller can track which element received which instance.
            if (oFamilyInstance != null) oElementSet.AddItem(element, oFamilyInstance);
        }

        /// <summary>
        /// Builds the Id and Name table of the four insert rule types, using each enum value as an
        /// int. Only the under-window label is localized; the other three names are fixed strings.
        /// </summary>
        public DataTable GetElementInserRulesTypes()
        {
            var dtInsertRulesTypes = new DataTable("ElementInserRulesTypes");

            dtInsertRulesTypes.Columns.Add("Id", typeof(int));
            dtInsertRulesTypes.Columns.Add("Name");

            dtInsertRulesTypes.Rows
                .Add((int) InsertElements.InsertElements.ElementInserRulesType.UnderWindowFurthest,
                    Ac.Mui.Localization.GetString("labelUnderWindows"));
            dtInsertRulesTypes.Rows
                .Add((int) InsertElements.InsertElements.ElementInserRulesType.LacationPointCenter,
                    "Room Location Point");
            dtInsertRulesTypes.Rows.Add((int) InsertElements.InsertElements.ElementInserRulesType.Plintus, "Plintus");
            dtInsertRulesTypes.Rows.Add((int) InsertElements.InsertElements.ElementInserRulesType.Ceiling, "Ceiling");

            return dtInsertRulesTypes;
        }

        /// <summary>
        /// Returns true when the messages text is still empty after reading each selected row's
        /// rule. Otherwise it hides the progress bar, shows the messages and returns false. An
        /// exception, such as a Rule value that cannot be converted to an integer, also gives
        /// false.
        /// </summary>
        internal bool CheckRelatedElements(DataTable selectedComponets, ref DataGridView relatedElements,
            UIApplication uiApp)
        {
            try
            {
                var messages = string.Empty;

                foreach (DataRow dr in selectedComponets.Rows)
                {
                    // The Rule column must hold the ElementInserRulesType integer in a form that
                    // Convert.ToInt32 accepts.
                    var rule = (InsertElements.InsertElements.ElementInserRulesType) Convert.ToInt32(dr["Rule"]);
                }

                if (messages == string.Empty)
                {
                    return true;
                }

                // Hide the Progress bar
                try
                {
                    Ac.ProgressBar.Progress.Hide();
                }
                catch (Exception ex)
                {
                }

                MessageBox.Show(messages);

                return false;
            }
            catch (Exception ex)
            {
            }

            return false;
        }


        /// <summary>
        /// Decides whether an instance faces the wrong way by probing for a room or space a
        /// distance delta away along vector. It returns false if the first side hits one, true only
        /// if the opposite side does, and false when neither side or an exception occurs. For
        /// example, with vector (1,0,0) and delta 1, it tests point+(1,0,0) and then point-(1,0,0).
        /// </summary>
        private static bool NeedFlip4SpatialElement(FamilyInstance FamilyInstance, XYZ vector, double delta)
        {
            try
            {
                // The instance must be point-based; a non-LocationPoint location makes the cast
                // throw, and the method returns false.
                var locationPoint = (LocationPoint)FamilyInstance.Location;
                var point = locationPoint.Point;
                var oDocument = FamilyInstance.Document;

                // first try: we will try to move the Point on the LocationLine away from the Wall and see if we get a Spatial element
                var pointBehind = point + (vector * delta);
                // The instance's phase restricts the lookup to spatial elements of that phase.
                var phase = FamilyInstance.GetPhase();

                // Can we get a SpatialElement
                // March 12th 2022 - Room should have a height and valid phase assigned
                var spatialElement = SpatialElementUtils.GetSpatialElementAtPoint(oDocument, phase, pointBehind, true);
                // Finding a spatial element in the forward direction means the orientation is
                // already right, so no flip is needed.
                if (spatialElement != null) return false;

                // second try: we will try to move the Point on the LocationLine away from the Wall and see if we get a Spatial element
                pointBehind = point + (vector * delta * -1);
                spatialElement = SpatialElementUtils.GetSpatialElementAtPoint(oDocument, phase, pointBehind, true);
                // Only the reverse probe finding a spatial element signals that a flip is needed.
                if (spatialElement != null) return true;
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        #endregion
    }
}
