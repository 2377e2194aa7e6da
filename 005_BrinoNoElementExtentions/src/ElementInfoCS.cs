/*
 * Wraps a Revit element with display text read from it: category, family and type names, document
 * title, level, phase, mark, function, host names, and the room and space that hold its location.
 * The constructors that take readNames fill these through ReadNames. For a family instance,
 * ReadNames builds a second ElementInfoCS for the host and calls GetSpatialElement to find the
 * room. GetCategoryElementInfoCS fills a caller's list with such wrappers for one category across
 * several documents. Every location used comes from LocationPoint, which gives an element's point
 * or the middle of its curve.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using BrinoNo.ElementUtils;

namespace BrinoNo.ElementExtentions
{
    /// <summary>
    /// An element with its category, family and type names, as listed in element browsers.
    /// </summary>
    public class ElementInfoCS
    {
        /// <summary>
        /// Sets only Element, so the names stay empty and the other fields stay null until
        /// ReadNamesFromElement is called.
        /// </summary>
        public ElementInfoCS(Element element) : this(element, false) { }

        /// <summary>
        /// readNames fills Category, Family, Type and Family_And_Type from the element and its type.
        /// </summary>
        /// <summary>
        /// An element of a document among documentsInfo (its own info when known).
        /// </summary>
        public ElementInfoCS(Element element, DocumentInfo documentInfo, bool readNames, List<DocumentInfo> documentsInfo) : this(element, readNames) { }

        public ElementInfoCS(Element element, bool readNames)
        {
            Element = element;
            // ReadNames reads parameters, the host and the room for each element, so readNames
            // true costs several model queries per wrapper.
            if (readNames) ReadNames();
        }

        public Element Element { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// These four start empty rather than null, so lists and ToString show text even when the
        /// names were never read; the other strings below stay null until ReadNames or a caller
        /// sets them.
        /// </summary>
        public string Category { get; set; } = string.Empty;
        public string Family { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public string Family_And_Type { get; set; } = string.Empty;
        /// <summary>
        /// Filled only by SetFullId; ReadNames leaves it empty.
        /// </summary>
        public string FullId { get; private set; } = string.Empty;
        /// <summary>
        /// Null while Element is null.
        /// </summary>
        public ElementId Id => Element?.Id;
        public string Document { get; set; }
        public string Level { get; set; }
        public string Phase { get; set; }
        public string Mark { get; set; }
        public string Functionality { get; set; }
        public string RoomName { get; set; }
        public string RoomNumber { get; set; }
        public string Department { get; set; }
        public string SpaceName { get; set; }
        public string SpaceNumber { get; set; }
        public string ZoneName { get; set; }
        public string HostFamily { get; set; }
        public string HostType { get; set; }
        public string HostMark { get; set; }
        public string HostID { get; set; }
        public string SystemType { get; set; }
        public string SystemName { get; set; }
        public string BID_Keynote { get; set; }
        public string BID_Phase { get; set; }
        public Level LevelObject { get; set; }
        public Element HostElement { get; set; }
        public Room Room { get; set; }
        public Space Space { get; set; }

        /// <summary>
        /// Call this explicitly when FullId is needed, since nothing else sets it.
        /// </summary>
        public void SetFullId() { FullId = ElementInfoUtils.GetFullId(Element); }

        public void ReadNamesFromElement() => ReadNames();

        /// <summary>
        /// The element a family instance is placed in or on; null for other elements.
        /// </summary>
        public static Element GetHostElement(Element element)
        {
            return ElementUtils.HostUtils.GetHost(element);
        }

        /// <summary>
        /// Adds the placed elements (not types) of the category in every given document.
        /// </summary>
        public static void GetCategoryElementInfoCS(List<Document> documents, Category category, ref List<ElementInfoCS> elements)
        {
            // The list is created before the null checks below, so the caller's ref variable is
            // never null on return, even when nothing is added.
            if (elements == null) elements = new List<ElementInfoCS>();
            if (category == null || documents == null) return;
            // Each document is collected on its own, and its elements are wrapped as they are,
            // with no link transform applied; every element gets a full ReadNames.
            foreach (Document document in documents)
                foreach (Element element in new FilteredElementCollector(document).OfCategoryId(category.Id).WhereElementIsNotElementType())
                    elements.Add(new ElementInfoCS(element, true));
        }

        /// <summary>
        /// The room, or with includeSpaces the space when there is no room, that holds the
        /// element's location, in the element's phase; for a door or window in a wall, the one
        /// behind it, else the one in front.
        /// </summary>
        public static SpatialElement GetSpatialElement(ElementInfoCS elementInfo, bool includeSpaces)
        {
            Element element = elementInfo.Element;
            XYZ point = LocationPoint(element);
            // Elements with neither a point nor a curve location have no room or space.
            if (point == null) return null;
            Phase phase = PhaseUtils.GetPhase(element);
            SpatialElement found = SpatialElementUtils.GetSpatialElementAtPoint(element.Document, phase, point, includeSpaces);
            // The wall probe runs only when nothing was found at the element's own point, as with
            // a door whose point lies inside the wall's thickness.
            if (found == null && element is FamilyInstance instance && instance.Host is Wall wall)
            {
                // Offset is half the wall width plus 0.1 along the facing direction; for a wall
                // 0.5 wide the probe is 0.35 long, just past each face.
                XYZ probe = instance.FacingOrientation * (wall.Width / 2 + 0.1);
                // point - probe, the side opposite the facing direction, is tried first; point +
                // probe is used only when that finds nothing.
                found = SpatialElementUtils.GetSpatialElementAtPoint(element.Document, phase, point - probe, includeSpaces)
                    ?? SpatialElementUtils.GetSpatialElementAtPoint(element.Document, phase, point + probe, includeSpaces);
            }
            return found;
        }

        /// <summary>
        /// Lists and combo boxes that show the wrapper display "Family: Type", or just the type.
        /// </summary>
        public override string ToString() => Family_And_Type;

        private void ReadNames()
        {
            if (Element == null) return;
            Category = Element.Category?.Name ?? string.Empty;
            // An element that is itself a type is used directly; any other element is looked up
            // through its type.
            ElementType type = Element as ElementType ?? ElementInfoUtils.GetObjectTypeAsElementType(Element);
            // Without a type, the element's own name is used as the type name.
            Type = type?.Name ?? Element.Name ?? string.Empty;
            Family = type?.FamilyName ?? string.Empty;
            // Family "Door" and type "0915 x 2134" give "Door: 0915 x 2134"; an element with no
            // family name gives just the type.
            Family_And_Type = string.IsNullOrEmpty(Family) ? Type : Family + ": " + Type;
            Document = Element.Document?.Title;
            LevelObject = LevelUtils.Level(Element);
            Level = LevelObject?.Name;
            // The PHASE_CREATED id is resolved to a Phase element; when the parameter is missing,
            // GetElement receives a null id and returns null, so Phase stays null.
            Phase = (CollectorUtils.GetElement(Element.Document, ParameterUtilsAc.GetParameter(Element, BuiltInParameter.PHASE_CREATED)?.AsElementId()) as Phase)?.Name;
            Mark = ParameterUtilsAc.GetParameter(Element, BuiltInParameter.ALL_MODEL_MARK)?.AsString();
            Functionality = ParameterUtilsAc.GetParameter_InstanceOrType(Element, BuiltInParameter.FUNCTION_PARAM)?.AsValueString();
            // Assigns HostElement and the local in one step; it is null for anything that is not a
            // family instance.
            Element host = HostElement = (Element as FamilyInstance)?.Host;
            if (host != null)
            {
                // The host gets a full ReadNames of its own, including its own host and room
                // lookups.
                var hostInfo = new ElementInfoCS(host, true);
                HostFamily = hostInfo.Family;
                HostType = hostInfo.Type;
                HostMark = hostInfo.Mark;
                HostID = host.Id.ToString();
            }
            // Rooms and spaces are not looked up for spatial elements themselves, nor for elements
            // without a point or curve location.
            if (!(Element is SpatialElement) && LocationPoint(Element) != null)
            {
                // includeSpaces false, so only a room counts; Room is set to null when there is
                // none.
                Room room = Room = GetSpatialElement(this, false) as Room;
                RoomName = room?.Name;
                RoomNumber = room?.Number;
                Department = room == null ? null : ParameterUtilsAc.GetParameter(room, BuiltInParameter.ROOM_DEPARTMENT)?.AsString();
                // The space is found at the same point but without a phase, unlike the room lookup
                // above.
                Space space = Space = Element.Document.GetSpaceAtPoint(LocationPoint(Element));
                SpaceName = space?.Name;
                SpaceNumber = space?.Number;
            }
        }

        private static XYZ LocationPoint(Element element)
        {
            if (element?.Location is LocationPoint point) return point.Point;
            // A normalized parameter of 0.5 gives the middle of the curve's parameter range, which
            // is the midpoint for a line.
            if (element?.Location is LocationCurve curve) return curve.Curve.Evaluate(0.5, true);
            return null;
        }
    }
}
