/*
 * Extension wrappers for lines, points, boxes and curve elements, mostly forwarding to
 * ProjectionUtils and BoundingBoxUtils.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class LegendGeometryExtensions
    {
        public static XYZ GetPointProjected(this Line line, XYZ point) => ProjectionUtils.GetPointProjected(line, point);

        public static XYZ GetBoundingBoxMidPoint(this BoundingBoxXYZ boundingBox) => BoundingBoxUtils.GetBoundingBoxMidPoint(boundingBox);

        /// <summary>
        /// Equal within Revit's short-curve tolerance.
        /// </summary>
        public static bool IsTwoPointsEqual(this XYZ point1, XYZ point2) =>
            point1 != null && point2 != null && point1.DistanceTo(point2) < Line.ShortCurveTolerance;

        /// <summary>
        /// Prefers the LocationCurve's curve, falls back to GeometryCurve when the element has no
        /// location curve, and gives null for a null element.
        /// </summary>
        public static Curve GetLocationCurveCurve(this CurveElement curveElement) =>
            (curveElement?.Location as LocationCurve)?.Curve ?? curveElement?.GeometryCurve;
    }
}
