/*
 * Runs insert rules for the components chosen in the dialog. InsetElements_new reads each selected
 * row and looks its rule up by RuleUID in the controller's rules configuration. It then calls
 * InsetElements, which switches on the rule type to the matching placement routine. The private
 * helpers place single family instances relative to walls, windows and rooms: on a wall face,
 * hosted in the wall, or free-standing beside the room boundary. They then regenerate the document
 * and turn the new instance toward the room. _uiApp and _relatedElements1 are set once per call
 * and _ruleParameterSet once per row, and InsetElements reads them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.ElementUtils;
using static BrinoNo.ElementUtils.CreateElementUtils;
using BrinoNo.Geometry;
using BrinoNo.Revit.Extentions.Calculate.Heating;
using BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters.GlobalParameters;
using BrinoNo.Revit.Extentions.InsertElements.InsertElements;
using Rule = BrinoNo.Revit.Extentions.InsertElements.RevitApi.ProcessingData.Rule;
using BrinoNo.Revit.UnitUtilities;
using static BrinoNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace BrinoNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : BrinoNo.Revit.Extentions.InsertElements.InsertElements.ElementInserRules
    {
        /// <summary>
        /// True when the dialog is modeless and so runs its own transaction.
        /// </summary>
        public bool Modless { get; set; }

        /// <summary>
        /// Inserts each selected component (Id, Rule, RuleParametersObject) by its rule around the
        /// elements listed in the grid (ElementObject), and returns what was inserted; Rules are
        /// the rules it ran.
        /// </summary>
        public InsertedElementData InsetElements_new(DataGridView selectedComponents, ref DataGridView elements, UIApplication uiApp)
        {
            var insertedElements = new InsertedElementData();
            // Rules is replaced on each call, so it lists only the rules of this run.
            Rules = new List<Rule>();
            _uiApp = uiApp;
            // The element grid's data source must be a DataTable; any other non-null source throws
            // at this cast.
            _relatedElements1 = (DataTable)elements.DataSource;
            Document document = uiApp.ActiveUIDocument.Document;
            foreach (DataGridViewRow row in selectedComponents.Rows)
            {
                // _ruleParameterSet is a field so that InsetElements and its routines read this
                // row's parameters. It changes with every row.
                _ruleParameterSet = row.Cells["RuleParametersObject"].Value as RuleParameterSet;
                // A Rule cell that does not hold a Guid, or a Guid with no configuration item,
                // gives no item.
                RulesConfigurationItem item = row.Cells["Rule"].Value is Guid ruleUID
                    ? _controler._rulesConfiguration.Items.FirstOrDefault(i => i.RuleUID == ruleUID)
                    : null;
                // Convert.ToInt32 throws on an Id cell that is not numeric and gives 0 for a null
                // cell.
                Element component = CollectorUtils.GetElement(document, Convert.ToInt32(row.Cells["Id"].Value));
                // Rows that lack any of the three are skipped, and nothing is added to Rules for
                // them.
                if (item != null && _ruleParameterSet != null && component != null)
                {
                    Rules.Add(new Rule(item, component, _ruleParameterSet));
                    // Results from every row accumulate in the one InsertedElementData that is
                    // returned.
                    InsetElements(item, component, insertedElements);
                }
            }
            return insertedElements;
        }

        /// <summary>
        /// Chooses the placement routine by item.Rule; a rule type not listed in the switch inserts
        /// nothing. Lengths read from the parameter set are converted with
        /// Document_Length_DUT_ToApi before use. Enum settings are read as strings and converted to
        /// int.
        /// </summary>
        private void InsetElements(RulesConfigurationItem item, Element component, InsertedElementData insertedElements)
        {
            RuleParameterSet parameters = _ruleParameterSet;
            Document document = _uiApp.ActiveUIDocument.Document;
            // familySymbol is null when the component is not a FamilySymbol, for example a
            // GroupType.
            var familySymbol = component as FamilySymbol;
            switch (item.Rule)
            {
                case ElementInserRulesType.UnderWindowFurthest:
                    // LayoutRuleValue (default 1) is passed twice: truncated to an int (2.7 gives
                    // 2) and as a length converted to internal units.
                    var layoutRule = (LayoutRule)Convert.ToInt32(parameters.GetValueString(GlobalParameterNames.LayoutRule));
                    double layoutValue = parameters.GetValueDouble(GlobalParameterNames.LayoutRuleValue, 1);
                    InsetElements2Wall(_uiApp, ref insertedElements, familySymbol,
                        parameters.GetValueDouble(GlobalParameterNames.SEExtension).Document_Length_DUT_ToApi(document),
                        parameters.GetValueDouble(GlobalParameterNames.Elevation).Document_Length_DUT_ToApi(document),
                        parameters.GetValueDouble(GlobalParameterNames.Offset).Document_Length_DUT_ToApi(document),
                        (Justification)Convert.ToInt32(parameters.GetValueString(GlobalParameterNames.Justification)), item.InsertFamilyType, layoutRule,
                        (int)layoutValue, layoutValue.Document_Length_DUT_ToApi(document),
                        (LayoutDirection)Convert.ToInt32(parameters.GetValueString(GlobalParameterNames.LayoutDirection)));
                    break;
                case ElementInserRulesType.LacationPointCenter:
                    // Group types go to their own routine and skip the per-row loop.
                    if (component is GroupType groupType)
                    {
                        InsetElementsLocationPoint(_uiApp, groupType, insertedElements);
                        break;
                    }
                    foreach (DataRow row in GetRows())
                    {
                        // Rows whose element cannot be found are skipped.
                        Element element = GetElement(_uiApp, row, false);
                        if (element != null)
                        {
                            // The host type is passed as the text of its enum name.
                            InsetElementsRoomLocationPoint(_uiApp, element, familySymbol, insertedElements, item.InsertFamilyType.ToString(),
                                parameters.GetValueDouble(GlobalParameterNames.Elevation).Document_Length_DUT_ToApi(document));
                        }
                    }
                    break;
                case ElementInserRulesType.Plintus:
                    InsetElementsPlintus_new(_uiApp, insertedElements, familySymbol, parameters);
                    break;
                case ElementInserRulesType.Ceiling:
                    InsetElementsCeiling(_uiApp, familySymbol, insertedElements, item);
                    break;
                case ElementInserRulesType.LineAtBothSides:
                case ElementInserRulesType.LineLeft:
                case ElementInserRulesType.LineRight:
                case ElementInserRulesType.LineBetween:
                    InsetElementsSplit(_uiApp, parameters, familySymbol, insertedElements);
                    break;
                case ElementInserRulesType.NearDoors:
                    InsetElementsNearDoors_new(_uiApp, insertedElements, familySymbol, parameters);
                    break;
                case ElementInserRulesType.PointFace:
                    // The first flag is false only for ceiling-hosted types.
                    InsetElementsPointFace(_uiApp, familySymbol, insertedElements, item.InsertFamilyType != HostType.Ceiling, true, true);
                    break;
                case ElementInserRulesType.ParamLinearElementNone:
                case ElementInserRulesType.ParamLinearElementLeft:
                    // Metric documents use InsetElementsUnderWindowsPower_new and all others use
                    // the _new1 variant. Both get the host type name from TranslateHostTypeName.
                    if (document.DisplayUnitSystem == DisplayUnit.METRIC)
                        InsetElementsUnderWindowsPower_new(_uiApp, insertedElements, familySymbol, parameters, TranslateHostTypeName(item.InsertFamilyType));
                    else
                        InsetElementsUnderWindowsPower_new1(_uiApp, insertedElements, familySymbol, parameters, TranslateHostTypeName(item.InsertFamilyType));
                    break;
            }
        }

        /// <summary>
        /// Places a face-hosted family on the face of the wall that looks into the room, at the
        /// point raised to the elevation above the room's level, laid along the boundary line.
        /// </summary>
        private void InsetElementFace(UIApplication uiApp, FamilySymbol familySymbol, Wall wall, XYZ point, SpatialElement room, double elevation, Line boundaryLine, ref FamilyInstance newInstance)
        {
            // A room with no level counts as elevation 0, so the target height becomes the level's
            // elevation plus the given elevation.
            double levelElevation = LevelUtils.Level(room)?.ProjectElevation ?? 0d;
            var target = new XYZ(point.X, point.Y, levelElevation + elevation);
            // Interior faces are tried before exterior ones, and the first face that qualifies is
            // used.
            foreach (ShellLayerType side in new[] { ShellLayerType.Interior, ShellLayerType.Exterior })
            {
                foreach (Reference reference in HostObjectUtils.GetSideFaces(wall, side))
                {
                    // A face qualifies when it is planar and the target, moved along the face
                    // normal by the wall width plus 0.1, lies in the room. For a wall width of
                    // 0.5, the test point is 0.6 out from the target.
                    if (!(wall.GetGeometryObjectFromReference(reference) is PlanarFace face)
                        || !SpatialElementUtils.IsPointInSpatialElement(room, target + face.FaceNormal * (wall.Width + 0.1), true))
                    {
                        continue;
                    }
                    // Project gives null when the target does not project onto the face, and the
                    // search then moves on.
                    XYZ onFace = face.Project(target)?.XYZPoint;
                    if (onFace != null)
                    {
                        // Returns after the first placement, so at most one instance is made. If
                        // no face qualifies, newInstance keeps the value it came in with.
                        newInstance = InsetElementFace(uiApp, onFace, boundaryLine.Direction, face, familySymbol);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Places a wall-hosted family in the wall at the point, its elevation above the level,
        /// facing into the room.
        /// </summary>
        private void InsetElementWall(UIApplication uiApp, FamilySymbol familySymbol, Wall wall, XYZ point, XYZ spatialPoint, double elevation, Line boundaryLine, Level level, ref FamilyInstance newInstance, SpatialElement room)
        {
            // The wall must have a straight location line for this cast. The point is projected
            // onto that line so the instance sits inside the wall.
            XYZ inWall = ProjectionUtils.GetPointProjected((Line)((LocationCurve)wall.Location).Curve, point);
            newInstance = CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document, new XYZ(inWall.X, inWall.Y, (level?.ProjectElevation ?? 0d) + elevation),
                familySymbol, wall, level, StructuralType.NonStructural);
            // The elevation is also written to the instance's elevation parameter after creation.
            ParameterUtilsAc.SetParameterValue(newInstance, BuiltInParameter.INSTANCE_ELEVATION_PARAM, elevation);
            // Regenerates so that FacingOrientation reflects the new instance before FlipIfNeeded
            // reads it.
            uiApp.ActiveUIDocument.Document.Regenerate();
            FlipIfNeeded(newInstance, room, wall.Width);
        }

        /// <summary>
        /// Places an unhosted family in the room, offset from the boundary line, at the elevation
        /// above the room's level, along the wall.
        /// </summary>
        private void InsetElementPoint(UIApplication uiApp, FamilySymbol familySymbol, XYZ point, FamilyInstance relatedFamilyInstance, Wall wall, SpatialElement room, Line boundaryLine, double offset, double elevation, ref FamilyInstance newInstance)
        {
            // The point is first projected onto the room's boundary line.
            XYZ onLine = ProjectionUtils.GetPointProjected(boundaryLine, point);
            XYZ side = wall.Orientation.Normalize();
            // The wall orientation is kept when a point just beyond the offset (offset + 0.01)
            // lies in the room, and reversed otherwise. With an offset of 0.3, the test point is
            // 0.31 from the line.
            if (!SpatialElementUtils.IsPointInSpatialElement(room, onLine + side * (offset + 0.01), true))
            {
                side = side.Negate();
            }
            Level level = LevelUtils.Level(room);
            // The target lies on the room side of the boundary, at the offset distance from it.
            XYZ target = onLine + side * offset;
            newInstance = CreateFamilyInstanceUtils.NewFamilyInstance(uiApp.ActiveUIDocument.Document,
                new XYZ(target.X, target.Y, (level?.ProjectElevation ?? 0d) + elevation), familySymbol, level, StructuralType.NonStructural);
            // Regenerates before Rotate aligns the new instance to the wall.
            uiApp.ActiveUIDocument.Document.Regenerate();
            Rotate(uiApp, wall, newInstance, 0d, false);
        }

        /// <summary>
        /// Places a radiator in the room of its window, against the room boundary of the window's
        /// wall, offset from it and raised to the elevation; curve is that boundary line.
        /// </summary>
        private void InsetElements2Wall4SpatialElement(UIApplication uiApp, InsertedElementData oElementSet, FamilySymbol familySymbol, double sEExtension, double elevation, double offset, Justification justification, HostType hostType, LayoutDirection layoutDirection, RadiatorParameters.InserRadiatorData item, ref FamilyInstance radiator, ref Line curve, List<DocumentInfo> documentsInfo)
        {
            // The item's related element must be a FamilyInstance hosted by a Wall; other kinds
            // throw at these casts.
            var window = (FamilyInstance)item.RelatedElement;
            var wall = (Wall)window.Host;
            SpatialElement room = null;
            var roomsFound = new List<SpatialElement>();
            XYZ windowPoint = DocumentInfo.GetLocationPointPoint(window, documentsInfo);
            // When the check does not report a single room at the window, the first room it found
            // is used, if there is one.
            if (!HaveSingleSpatialElementOnLocationPoint(window, wall.Orientation, wall.Width, ref room, ref roomsFound) && roomsFound.Count > 0)
            {
                room = roomsFound[0];
            }
            // With no room, or no boundary line for this wall, the method returns with radiator
            // unchanged and curve null.
            curve = room == null ? null : RoomWalls.GetBoundaryLineFull(room, wall);
            if (curve == null)
            {
                return;
            }
            FamilyInstance placed = null;
            InsetElementPoint(uiApp, familySymbol, windowPoint, window, wall, room, curve, offset, elevation, ref placed);
            radiator = placed;
            if (radiator != null)
            {
                // Only a placed radiator is recorded, paired with its window.
                oElementSet.AddItem(window, radiator);
            }
        }

        /// <summary>
        /// Places a radiator in the room beside the window, the offset away from the wall, at the
        /// elevation above the room's level, facing as the window.
        /// </summary>
        private void InsetUnderWindow2SpatialElement(UIApplication uiApp, FamilyInstance window, FamilySymbol familySymbol, InsertedElementData oElementSet, RuleParameterSet oRuleParameterSet, ref FamilyInstance radiator)
        {
            var wall = (Wall)window.Host;
            SpatialElement room = null;
            var roomsFound = new List<SpatialElement>();
            // The direction into the room is the reversed wall orientation when a single room is
            // found at the window, and the wall orientation itself otherwise.
            XYZ intoRoom = HaveSingleSpatialElementOnLocationPoint(window, wall.Orientation, wall.Width, ref room, ref roomsFound)
                ? wall.Orientation.Negate() : wall.Orientation;
            // room is then set to the first room found, overwriting what the check set. With none
            // found, nothing is placed.
            room = roomsFound.FirstOrDefault();
            if (room == null)
            {
                return;
            }
            Document document = uiApp.ActiveUIDocument.Document;
            Level level = LevelUtils.Level(room);
            // The point moves from the window's location by half the wall width plus the offset. A
            // width of 0.8 and an offset of 0.2 give 0.6 toward the room.
            XYZ point = LocationUtils.GetLocationPointPoint(window)
                + intoRoom * (wall.Width / 2 + oRuleParameterSet.GetValueDouble(GlobalParameterNames.Offset).Document_Length_DUT_ToApi(document));
            radiator = CreateFamilyInstanceUtils.NewFamilyInstance(document,
                new XYZ(point.X, point.Y, (level?.ProjectElevation ?? 0d) + oRuleParameterSet.GetValueDouble(GlobalParameterNames.Elevation).Document_Length_DUT_ToApi(document)),
                familySymbol, level, StructuralType.NonStructural);
            document.Regenerate();
            // After regeneration, the radiator is rotated against the window and recorded under
            // it.
            Rotate(uiApp, window, radiator, 0d, false);
            oElementSet.AddItem(window, radiator);
        }

        /// <summary>
        /// Turns a wall-hosted instance round when its room is behind its facing.
        /// </summary>
        private void FlipIfNeeded(FamilyInstance familyInstance, SpatialElement room, double wallWidth)
        {
            // Passes the instance's current facing and the wall width to NeedFlip4SpatialElement;
            // flipFacing reverses the facing in place.
            if (NeedFlip4SpatialElement(familyInstance, familyInstance.FacingOrientation, wallWidth))
            {
                familyInstance.flipFacing();
            }
        }

        /// <summary>
        /// Lets the void of the inserted support cut the element it is attached to.
        /// </summary>
        private void CutConnected(Element element, FamilyInstance familyInstance)
        {
            // Adds the cut only when the element can be cut and no cut by this instance exists
            // yet, so a repeated call adds no second cut.
            if (InstanceVoidCutUtils.CanBeCutWithVoid(element) && !InstanceVoidCutUtils.InstanceVoidCutExists(element, familyInstance))
            {
                InstanceVoidCutUtils.AddInstanceVoidCut(element.Document, element, familyInstance);
            }
        }
    }
}
