/*
 * Revit helpers for an element-insertion UI: the distinct levels of filtered elements, a table of
 * model family types, line-based skirting pieces laid along a room's boundary, and ElementInfo
 * wrappers for the elements of a class. Each method works either on the active document of the
 * given UIApplication or on the elements passed in. The methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions.StorageClasses;
using BrinoNo.ElementUtils;
using static BrinoNo.ElementUtils.CreateElementUtils;
using BrinoNo.Revit.Extentions.Common.Serializations.RuleParameters;
using BrinoNo.Revit.Extentions.Common.StorageClasses;
using BrinoNo.Revit.Extentions.InsertElements.ByCategory;

namespace BrinoNo.Revit.Extentions.VB
{
    public class MyBid
    {
        /// <summary>
        /// The levels of the elements that pass the filter (all elements when it is null).
        /// </summary>
        public static IEnumerable<Level> GetLevels(ElementFilterInfo filter, IEnumerable<ElementInfo> elements)
        {
            var levels = new List<Level>();
            foreach (ElementInfo element in elements.Where(e => filter == null || ElementFilter.MatchElement(e, filter)))
            {
                // LevelObject is read only after SetLevelObjectByName has run on this element.
                element.SetLevelObjectByName();
                // Levels are deduplicated by Id rather than by reference, so two Level objects for
                // one level count once. The list keeps first-seen order, and elements whose level
                // stays null are skipped.
                if (element.LevelObject != null && !levels.Any(l => l.Id == element.LevelObject.Id))
                {
                    levels.Add(element.LevelObject);
                }
            }
            return levels;
        }

        /// <summary>
        /// The model family types of the document (only those listed, when familySymbolsData is
        /// given): Id, Family, Type, TypeMark, HostType, CategoryId, CategoryName.
        /// </summary>
        public static DataTable GetFamilies(UIApplication uiApp, FamilySymbolsData familySymbolsData)
        {
            Document document = uiApp.ActiveUIDocument.Document;
            var table = new DataTable("Components");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Family");
            table.Columns.Add("Type");
            table.Columns.Add("TypeMark");
            table.Columns.Add("HostType");
            table.Columns.Add("CategoryId", typeof(int));
            table.Columns.Add("CategoryName");
            foreach (FamilySymbol symbol in new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>())
            {
                // Symbols with no category or a non-model category are skipped. With
                // familySymbolsData, a symbol stays only if one item matches its category name,
                // family name and type name together, so an empty Items list yields an empty
                // table.
                if (symbol.Category == null || symbol.Category.CategoryType != CategoryType.Model
                    || (familySymbolsData != null && !familySymbolsData.Items.Any(i => i.Category == symbol.Category.Name && i.Family == symbol.FamilyName && i.Type == symbol.Name)))
                {
                    continue;
                }
                // Values follow the column order. The host type is turned into a display name by
                // ElementInserRules.
                table.Rows.Add(symbol.Id.IntegerValue, symbol.FamilyName, symbol.Name,
                    ParameterUtilsAc.GetParameterValueString(symbol, BuiltInParameter.ALL_MODEL_TYPE_MARK),
                    ElementInserRules.TranslateHostTypeName(FamilyInstanceHost.GetFamilyHostType(document, symbol)),
                    symbol.Category.Id.IntegerValue, symbol.Category.Name);
            }
            return table;
        }

        /// <summary>
        /// Runs the skirting along every boundary line of the room: a line-based instance a piece,
        /// moved the distance to the right of the line (into the room for a negative distance) and
        /// raised to the elevation.
        /// </summary>
        public static void AddPlintus(UIApplication uiApp, SpatialElement room, FamilySymbol familySymbol, double elevation, double distance, InsertedElementData insertedElements, RuleParameterSet ruleParameterSet)
        {
            Document document = uiApp.ActiveUIDocument.Document;
            var pieces = new List<zaltezaPlintusData>();
            // Only straight boundary segments become pieces; arcs and other curves are passed over
            // by OfType<Line>.
            foreach (Line line in Common.Controls.RoomData.HellperClasses.RoomWalls.GetBoundaryCurves(room).OfType<Line>())
            {
                // Direction × Z points to the right of the line seen from above. For a line along
                // +X, (1,0,0)×(0,0,1) = (0,-1,0), so a distance of 0.5 shifts both ends by
                // (0,-0.5,0).
                XYZ shift = line.Direction.CrossProduct(XYZ.BasisZ) * distance;
                var piece = new zaltezaPlintusData
                {
                    Line = Line.CreateBound(line.GetEndPoint(0) + shift, line.GetEndPoint(1) + shift),
                    Number = pieces.Count + 1,
                    RoomNumber = room.Number,
                    RoomName = room.Name,
                    Offset = distance
                };
                // This creates model elements, so the caller must have a Revit transaction open.
                piece.FamilyInstance = CreateFamilyInstanceUtils.NewFamilyInstance(document, piece.Line, familySymbol, LevelUtils.Level(room), StructuralType.NonStructural);
                ParameterUtilsAc.SetParameterValue(piece.FamilyInstance, BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM, elevation);
                insertedElements.AddItem(room, piece.FamilyInstance);
                pieces.Add(piece);
            }
        }

        public static IEnumerable<ElementInfo> GetElements(UIApplication uiApp, Type type)
        {
            // Select is deferred, so every enumeration of the result builds new ElementInfo
            // objects.
            return CollectorUtils.GetElementsOfClass(uiApp.ActiveUIDocument.Document, type).Select(e => new ElementInfo(e));
        }
    }
}
