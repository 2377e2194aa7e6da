/*
 * Lays out heating radiators under windows and fills in their hydraulic parameters. The rows from
 * GetRows supply the windows, and RadiatorParameters picks a radiator type for each one under the
 * LayoutRuleValue rule. Each result is either a new instance, placed against a space or a wall, or
 * an existing radiator switched to the chosen type; flow, pressure drops and FactorTC are then
 * written to it, and the persistence data is serialized once at the end. Two helpers also read the
 * shared _ruleParameterSet and _uiApp: one collects intersection curves near an element, and one
 * picks a distance parameter by connection type.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Xml.Serialization;

using Microsoft.VisualBasic.CompilerServices;

using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using BrinoNo.ElementExtentions;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.ElementUtils;
using BrinoNo.Geometry;
using BrinoNo.MepUtils;
using BrinoNo.Revit.Extentions.PipeRoutingUtilities;
using BrinoNo.Utilities;

using BrinoNo.Revit.Extentions.Calculate.Heating;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.InsertElements;
using static BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using BrinoNo.Revit.Extentions.MEP.Common;
using BrinoNo.Revit.Extentions.Properties;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Shared.Utilities;
using BrinoNo.Revit.UnitUtilities;

namespace BrinoNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : BrinoNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        #region Support Methods
        //________________________

        private List<Curve> GetIntersectionCurves(Element relatedElement)
        {
            // The whole lookup sits inside one try, so any failure gives null instead of an
            // exception, including a non-numeric IntersectionFamilyType. The method returns either
            // null or a non-empty list, never an empty one, so callers must treat null as "no
            // curves".
            try
            {
                var res = new List<Curve>();
                var oRuleParameterSet = _ruleParameterSet;
                var strModelFamilyType = oRuleParameterSet.GetValueString("IntersectionFamilyType");
                // Conversions.ToInteger throws on a non-numeric string, and the outer catch turns
                // that into null. The integer is then used as an element id in the active
                // document.
                var modelFamilyType = Conversions.ToInteger(strModelFamilyType);
                var oElement = CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, modelFamilyType);
                // When the configured id does not resolve to an element, the code falls back to a
                // category search named by IntersectionCategory. That name must parse to a
                // BuiltInCategory other than INVALID, otherwise the result is null.
                if (oElement == null)
                {
                    var strRelatedElementCategory = oRuleParameterSet.GetValueString("IntersectionCategory");
                    if (Enum.TryParse(strRelatedElementCategory, out BuiltInCategory bIC))
                    {
                        if (bIC != BuiltInCategory.INVALID)
                        {
                            // Get related element by position and category
                            var bbox = relatedElement.get_BoundingBox(null);
                            // An element with no bounding box in model space is skipped entirely,
                            // so no neighbours are searched and the method ends with null.
                            if (! (bbox is null))
                            {
                                // получаем размеры из набора правил
                                var maxDistance =
                                    oRuleParameterSet.GetValueDouble("IntersectionMaxDistance", 0);
                                // IntersectionMaxDistance is stored in document display units and
                                // is converted to internal API length before it widens the box.
                                // The default of 0 means the search uses the element's own
                                // vertical extent.
                                var maxDistanceInt = maxDistance.Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);

                                // The box is widened only along Z. For example, a bounding box
                                // from Z 1.0 to 2.0 with maxDistanceInt 0.5 searches from 0.5 to
                                // 2.5, while X and Y keep the element's own extents.
                                var foundElements =
                                    FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(
                                        _uiApp.ActiveUIDocument.Document,
                                        new XYZ(bbox.Min.X, bbox.Min.Y, bbox.Min.Z - maxDistanceInt),
                                        new XYZ(bbox.Max.X, bbox.Max.Y, bbox.Max.Z + maxDistanceInt));

                                // The category filter is applied to the same collector that the
                                // loop below iterates.
                                foundElements.OfCategoryId(new ElementId(bIC));
                                foreach (var neighborElement in foundElements)
                                {
                                    // Each neighbour is handled in its own try, so an element
                                    // without a usable location curve does not stop the scan.
                                    try
                                    {
                                        var c = neighborElement.GetLocationCurveCurve();
                                        if (! (c is null))
                                            res.Add(c);
                                    }
                                    catch (Exception ex)
                                    {
                                        // No Errors
                                    }
                                }
                            }
                            // collect Intersections lines
                            if(res.Count > 0)
                                return res;
                        }
                    }
                    // Reached when the category name does not parse, is INVALID, or when no
                    // neighbour yielded a curve.
                    return null;
                }

                // A GraphicsStyle id means the intersection lines are model lines drawn in that
                // style. Their location curves are gathered through GetModelLines instead of a
                // spatial search.
                if (oElement is GraphicsStyle)
                {
                    // get GraphicsStyle
                    var oGraphicsStyleElements = new List<ModelLine>();
                    if (! string.IsNullOrEmpty(modelFamilyType.ToString()))
                    {
                        try
                        {
                            GraphicsStyle oGraphicsStyleElement = null;
                            var intN = -1;

                            // intN takes the parsed id, and -1 marks "no style".
                            intN = modelFamilyType;
                            if (intN != -1)
                            {
                                oGraphicsStyleElement =
                                    (GraphicsStyle) CollectorUtils.GetElement(_uiApp.ActiveUIDocument.Document, intN);
                                if (oGraphicsStyleElement != null)
                                {
                                    oGraphicsStyleElements = GetModelLines(oGraphicsStyleElement);
                                    foreach (var line in oGraphicsStyleElements)
                                    {
                                        var c = line.GetLocationCurveCurve();
                                        if (! (c is null))
                                            res.Add(c);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                else
                {
                    // Get related element by position and family or other properties
                    var bbox = relatedElement.get_BoundingBox(null);

                    if (!(bbox is null))
                    {
                        // получаем размеры из набора правил
                        var maxDistance =
                            oRuleParameterSet.GetValueDouble("IntersectionMaxDistance", 0);
                        var maxDistanceInt = maxDistance.Document_Length_DUT_ToApi(_uiApp.ActiveUIDocument.Document);

                        var foundElements =
                            FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(
                                _uiApp.ActiveUIDocument.Document,
                                new XYZ(bbox.Min.X, bbox.Min.Y, bbox.Min.Z - maxDistanceInt),
                                new XYZ(bbox.Max.X, bbox.Max.Y, bbox.Max.Z + maxDistanceInt));

                        // Here the configured id names a type. Neighbours are first narrowed to
                        // that element's category, then kept only when their own type id matches
                        // it.
                        foundElements.OfCategoryId(oElement.Category.Id);
                        foreach (var neighborElement in foundElements)
                        {
                            try
                            {
                                var type = ElementInfoUtils.GetObjectTypeAsElement(neighborElement, null);
                                // The integer type id is compared directly with the number parsed
                                // from IntersectionFamilyType.
                                var intTypeId = type.Id.IntegerValue;
                                if (intTypeId == modelFamilyType)
                                {
                                    var c = neighborElement.GetLocationCurveCurve();
                                    if (!(c is null))
                                        res.Add(c);
                                }
                            }
                            catch (Exception ex)
                            {
                                // No Errors
                            }
                        }
                    }
                }
                // collect Intersections lines
                if (res.Count > 0)
                    return res;
            }
            catch (Exception exception)
            {

            }
            // Reached on any caught exception or when no curve was collected.
            return null;
        }

        /// <summary>
        /// The choice depends on the ConnectionType rule value: "H" returns the instance's
        /// distance-to-wall parameter and "V" its distance-to-deck parameter. Both names come from
        /// HangersManager constants, and any other value, or any exception, gives null.
        /// </summary>
        private Parameter GetDistanceToParameter(FamilyInstance oFamilyInstance)
        {
            try
            {
                var connectionParam = _ruleParameterSet.GetRuleParameter("ConnectionType");
                var connectionType = connectionParam.ValueString;
                switch (connectionType)
                {
                    case "H":
                        return oFamilyInstance.GetParameter(HangersManager.DistanceToWall_ParameterName);

                    case "V":
                        return oFamilyInstance.GetParameter(HangersManager.DistanceToDeck_ParameterName);
                }
            }
            catch (Exception exception)
            {
            }
            return null;
        }
        //________________________
#endregion

#region Hange Elements Methods
        //________________________
        private void InsetElementsUnderWindowsPower_new(
            UIApplication uiApp,
            InsertedElementData oElementSet,
            FamilySymbol oFamilySymbol,
            RuleParameterSet oRuleParameterSet,
            string oHostType)
        {
            // When project information is not accessible, the method stops here with no message
            // and no change.
            if (!GlobalErrorHandler.IsProjectInformationAccesibile(oFamilySymbol.Document)) return;
            // The host type defaults to Wall when the given name is null or empty.
            HostType oHostTypeN = HostType.Wall;
            if (! string.IsNullOrEmpty(oHostType))
                oHostTypeN = TranslateHostTypeName(oHostType);
            // The target document must be the active UI document. Otherwise message100 is shown
            // and the method stops before anything is read or inserted.
            if (!DocumentUtils.IsActiveUIDocument(uiApp, oFamilySymbol.Document))
            {
                UtilitiesVB.ShowMessage("message100");
                return;
            }
            // Only metric display units are handled. An imperial document returns here without a
            // message.
            if (oFamilySymbol.Document.DisplayUnitSystem != DisplayUnit.METRIC)
            {
                return;
            }

            // Получение  окон
            var oRows = GetRows();
            var oApiElements = new List<Element>();
            foreach (var oRow in oRows)
            {
                // Each row's ElementObject is cast to FamilyInstance, and the cast throws for any
                // other element.
                var relatedElement = (FamilyInstance) oRow["ElementObject"];
                // A window from another document is accepted only when the host is Wall. For any
                // other host, message001 is shown and the whole method returns before any radiator
                // is placed.
                if (!DocumentUtils.IsActiveUIDocument(oFamilySymbol.Document, relatedElement.Document))
                    if (oHostTypeN == HostType.Wall)
                    {
                    }
                    else
                    {
                        UtilitiesVB.ShowMessage("message001");
                        return;
                    }

                // The window is added to oApiElements through the ref list; that list is the input
                // for radiator selection.
                RadiatorParameters.AddWindow(ref oApiElements, relatedElement);
            }

            // Подбор радиаторов за окном
            var oRadiatorParameters = new RadiatorParameters(uiApp.ActiveUIDocument.Document);
            // The same linked-document information is shared by radiator selection, the
            // persistence data and the wall placement below, so all three see the same set of
            // links.
            var linkedDocumentsInformation = DocumentInfo.GetLinkedDocumentsInformation(oFamilySymbol.Document);
            oRadiatorParameters.LinkedDocumentInformationData = linkedDocumentsInformation;
            oRadiatorParameters.InsertedRadiatorDataPersistenceData =
                InsertedRadiatorDataPersistence.Init(
                    uiApp.ActiveUIDocument.Document, linkedDocumentsInformation);
            List<RadiatorParameters.InserRadiatorData> oInserRadiatorData = null;
            // LayoutRuleValue picks the minimal width percent and the GetData overload. "2" gives
            // 0.75 and "5" gives 0.65, both with a third argument of true; "3" gives 0.75 and "4"
            // gives 0.65, both also passing a fourth true. Any other value, for example "1" or an
            // empty string, uses the plain overload and leaves the percent unchanged.
            var layoutRuleValue = oRuleParameterSet.GetValueString("LayoutRuleValue");
            if (Operators.CompareString(layoutRuleValue, "2", false) == 0)
            {
                oRadiatorParameters.MinimalRadiatorWidthPercent = 0.75;
                oInserRadiatorData = oRadiatorParameters.GetData(oFamilySymbol, oApiElements, true);
            }
            else if (Operators.CompareString(layoutRuleValue, "5", false) == 0)
            {
                oRadiatorParameters.MinimalRadiatorWidthPercent = 0.65;
                oInserRadiatorData = oRadiatorParameters.GetData(oFamilySymbol, oApiElements, true);
            }
            else if (Operators.CompareString(layoutRuleValue, "3", false) == 0)
            {
                oRadiatorParameters.MinimalRadiatorWidthPercent = 0.75;
                oInserRadiatorData = oRadiatorParameters.GetData(oFamilySymbol, oApiElements, true, true);
            }
            else if (Operators.CompareString(layoutRuleValue, "4", false) == 0)
            {
                oRadiatorParameters.MinimalRadiatorWidthPercent = 0.65;
                oInserRadiatorData = oRadiatorParameters.GetData(oFamilySymbol, oApiElements, true, true);
            }
            else
                oInserRadiatorData = oRadiatorParameters.GetData(oFamilySymbol, oApiElements);

            // Добавление параметров помещения
            var changer = new ParameterChanger(_relatedElements1, true);

            // Добавление элементов
            foreach (var oInserRadiatorDataItem in oInserRadiatorData)
            {
                FamilyInstance oElement = null;
                // вставка элемента 
                if (string.IsNullOrEmpty(oInserRadiatorDataItem.FoundRadiatorUid))
                {
                    // Only SpatialElement and Wall hosts are handled. For any other host nothing
                    // is placed and oElement stays null for the parameter steps that follow.
                    switch (oHostTypeN)
                    {
                        case HostType.SpatialElement:
                            InsetUnderWindow2SpatialElement(
                                uiApp,
                                (FamilyInstance) oInserRadiatorDataItem.RelatedElement,
                                (FamilySymbol) oInserRadiatorDataItem.FamilySymbol,
                                oElementSet,
                                oRuleParameterSet,
                                ref oElement);
                            break;
                        case HostType.Wall:
                            // The wall placement values are read in display units and converted to
                            // internal length before they are passed on.
                            var SEExtension = oRuleParameterSet.GetValueDouble("SEExtension", 0);
                            var Elevation = oRuleParameterSet.GetValueDouble("Elevation", 0);
                            var Offset = oRuleParameterSet.GetValueDouble("Offset", 0);

                            var SEExtensionApi = SEExtension.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                            var ElevationApi = Elevation.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);
                            var OffsetApi = Offset.Document_Length_DUT_ToApi(uiApp.ActiveUIDocument.Document);

                            var justification = oRuleParameterSet.GetValueString("Justification");
                            var layoutDirection = oRuleParameterSet.GetValueString("LayoutDirection");

                            // Justification and LayoutDirection are stored as integer strings and
                            // cast to enums. A non-numeric value throws here, outside any try, and
                            // ends the whole method.
                            var Justification2 = (BrinoNo.Revit.Extentions.InsertElements.InsertElements.Justification) Conversions.ToInteger(justification);
                            var LayoutDirection2 = (LayoutDirection) Conversions.ToInteger(layoutDirection);

                            Line oLocationLine = null;

                            // The placed instance and its location line come back through the ref
                            // arguments, and the rotation below needs both.
                            InsetElements2Wall4SpatialElement(
                                uiApp,
                                oElementSet,
                                (FamilySymbol) oInserRadiatorDataItem.FamilySymbol,
                                SEExtensionApi,
                                ElevationApi,
                                OffsetApi,
                                Justification2,
                                oHostTypeN,
                                LayoutDirection2,
                                oInserRadiatorDataItem,
                                ref oElement,
                                ref oLocationLine,
                                linkedDocumentsInformation);

                            // The document is regenerated before the rotation so the new
                            // instance's placement is current. The rotation of -π is a half turn;
                            // the second regenerate makes the rotated state visible to the
                            // parameter work that follows.
                            DocumentRefreshUtils.RegenerateDocument(uiApp);
                            TransformationUtils.RotateFamilyInstanceAlongLocationLineAndHandOrientation(_uiApp,
                                oLocationLine,
                                oElement,
                                -Math.PI);
                            DocumentRefreshUtils.RegenerateDocument(uiApp);
                            break;
                    }
                }
                else
                {
                    // The matched radiator is looked up by its uid and switched to the selected
                    // symbol only when found. The document is regenerated in either case.
                    oElement = (FamilyInstance) CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document,
                        oInserRadiatorDataItem.FoundRadiatorUid);
                    if (!(oElement is null))
                        ElementInfoUtils.ChangeTypeId(ref oElement, oInserRadiatorDataItem.FamilySymbol.Id);
                    DocumentRefreshUtils.RegenerateDocument(uiApp.ActiveUIDocument.Document);
                }

                // Псведонимы радиаторов...
                try
                {
                    // Обновление
                    var oRadiatorParameters2 = new RadiatorParameters(oElement);
                    // Обновление интерфейса
                    if (!(changer is null))
                    {
                        // The changer carries data from the window to the radiator. The flag
                        // records that related element parameters were changed.
                        changer.Change(oInserRadiatorDataItem.RelatedElement, oElement);
                        _relatedElementsParametersChanged = true;
                    }

                    // Данные помещения
                    oRadiatorParameters.AddInsertedRadiatorData(oElement,
                        oInserRadiatorDataItem.RelatedElement);

                    // Расход радиатора()
                    var flow = oRadiatorParameters2.GetFlow(oInserRadiatorDataItem.RecalculatedPower);

                    // Главный псевдоним -  FactorTC
                    try
                    {
                        // Every parameter write has its own try, so a parameter missing on one
                        // family does not block the other writes.
                        ParameterUtilsAc.SetParameterValue(oElement,
                            RadiatorParameters.FactorTC_ParameterName,
                            oInserRadiatorDataItem.FactorTC);
                    }
                    catch (Exception ex)
                    {
                        // No Errors
                    }

                    try
                    {
                        // The flow comes from RecalculatedPower through a RadiatorParameters built
                        // on the placed instance. It is written, and the same computed value feeds
                        // both pressure-drop calculations below.
                        ParameterUtilsAc.SetParameterValue(oElement,
                            RadiatorParameters.Flow_ParameterName,
                            flow);
                        try
                        {
                            uiApp.ActiveUIDocument.Document.Regenerate();
                        }
                        catch (Exception ex)
                        {
                            // No Errors
                        }
                    }
                    catch (Exception ex)
                    {
                        // No Errors
                    }

                    // Потери давления в Р-трубе
                    try
                    {
                        // The R pressure drop is computed from the flow value held in memory, not
                        // read back from the parameter.
                        var pressureDropR = oRadiatorParameters2.GetPressureDropR(flow);
                        ParameterUtilsAc.SetParameterValue(oElement,
                            RadiatorParameters.PressureDropR_ParameterName,
                            pressureDropR);
                    }
                    catch (Exception ex)
                    {
                        // No Errors
                    }


                    // Потери давления в V-трубе
                    try
                    {
                        // The V pressure drop uses the same flow as the R drop, so the two stay
                        // consistent for one radiator.
                        var pressureDropV = oRadiatorParameters2.GetPressureDropV(flow);

                        ParameterUtilsAc.SetParameterValue(oElement,
                            RadiatorParameters.PressureDropV_ParameterName,
                            pressureDropV);
                    }
                    catch (Exception ex)
                    {
                        // No Errors
                    }
                    try
                    {
                        // A final regenerate lets the written values settle before the next
                        // radiator is processed.
                        uiApp.ActiveUIDocument.Document.Regenerate();
                    }
                    catch (Exception ex)
                    {
                        // No Errors
                    }
                }
                catch (Exception ex)
                {
                    // No Errors
                }
            }

            // The persistence data is serialized once, after all radiators. Any early return
            // above, or an exception that escapes the loop, skips this step and leaves the
            // recorded insert data unsaved.
            oRadiatorParameters.InsertedRadiatorDataPersistenceData.Serialize();
        }
        //________________________
#endregion
    }
}
