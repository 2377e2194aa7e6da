using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// Rooms and spaces: their height, whether a point lies in them, and which one holds a point.
    /// </summary>
    public static class SpatialElementUtils
    {
        private const double AboveFloor = 0.01;

        public static double GetUnboundedHeight(SpatialElement spatialElement)
        {
            if (spatialElement is Room room) return room.UnboundedHeight;
            if (spatialElement is Space space) return space.UnboundedHeight;
            return 0d;
        }

        /// <summary>
        /// With inPlanOnly the point is tested just above the element's level, so only its plan
        /// position counts.
        /// </summary>
        public static bool IsPointInSpatialElement(SpatialElement spatialElement, XYZ point, bool inPlanOnly = false)
        {
            if (spatialElement == null || point == null) return false;
            if (inPlanOnly)
            {
                double baseZ = (spatialElement.Level != null ? spatialElement.Level.ProjectElevation : 0d) + AboveFloor;
                point = new XYZ(point.X, point.Y, baseZ);
            }
            if (spatialElement is Room room) return room.IsPointInRoom(point);
            if (spatialElement is Space space) return space.IsPointInSpace(point);
            return false;
        }

        /// <summary>
        /// The room at the point, or when there is none and includeSpaces is set, the space.
        /// </summary>
        /// <summary>
        /// The room (or space) at the point or, when there is none, the one within the distance
        /// below it.
        /// </summary>
        public static SpatialElement GetSpatialElementAtPoint(Document document, XYZ point, bool includeSpaces, double distanceBelow)
        {
            return GetSpatialElementAtPoint(document, null, point, includeSpaces)
                ?? GetSpatialElementAtPoint(document, null, point - XYZ.BasisZ * distanceBelow, includeSpaces);
        }

        public static SpatialElement GetSpatialElementAtPoint(Document document, Phase phase, XYZ point, bool includeSpaces)
        {
            if (document == null || point == null) return null;
            SpatialElement found = document.GetRoomAtPoint(point, phase);
            if (found == null && includeSpaces) found = document.GetSpaceAtPoint(point, phase);
            return found;
        }
    }
}
