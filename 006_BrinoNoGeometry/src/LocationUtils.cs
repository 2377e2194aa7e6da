using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class LocationUtils
    {
        /// <summary>
        /// The driving curve of a curve-based element; null when the element has no location curve.
        /// </summary>
        public static Curve GetLocationCurveCurve(this Element e)
        {
            return (e?.Location as LocationCurve)?.Curve;
        }

        public static Line GetLocationCurveLine(this Element e)
        {
            return GetLocationCurveCurve(e) as Line;
        }

        /// <summary>
        /// The start of the location curve; null when the element has none.
        /// </summary>
        public static XYZ GetLocationCurvesStartPoint(Element e)
        {
            return GetLocationCurveCurve(e)?.GetEndPoint(0);
        }

        /// <summary>
        /// A copy of the location line, so changing it leaves the element as it is.
        /// </summary>
        public static Line GetLocationCurveLineAsCopy(this Element e)
        {
            return GetLocationCurveLine(e)?.Clone() as Line;
        }

        /// <summary>
        /// Moves the element's location curve onto the curve; false when the element has none.
        /// </summary>
        public static bool SetLocationCurveCurve(Element e, Curve curve)
        {
            if (!(e?.Location is LocationCurve location) || curve == null)
                return false;
            location.Curve = curve;
            return true;
        }

        public static XYZ GetLocationPointPoint(this Element e)
        {
            return (e?.Location as LocationPoint)?.Point;
        }

        /// <summary>
        /// The middle of the location curve, or the location point.
        /// </summary>
        public static XYZ GelLocationMiddlePoint(this Element e)
        {
            Curve curve = GetLocationCurveCurve(e);
            return curve != null ? (curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2 : GetLocationPointPoint(e);
        }

        public static XYZ GetVectorOfElementLocationLine(this Element e)
        {
            return GetLocationCurveCurve(e)?.GetVectorOfCurve();
        }
    }
}
