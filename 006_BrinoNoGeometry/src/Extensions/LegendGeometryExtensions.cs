using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class LegendGeometryExtensions
    {
        public static XYZ GetPointProjected(this Line line, XYZ point) => ProjectionUtils.GetPointProjected(line, point);

        public static XYZ GetBoundingBoxMidPoint(this BoundingBoxXYZ boundingBox) => BoundingBoxUtils.GetBoundingBoxMidPoint(boundingBox);

        public static Curve GetLocationCurveCurve(this CurveElement curveElement) =>
            (curveElement?.Location as LocationCurve)?.Curve ?? curveElement?.GeometryCurve;
    }
}
