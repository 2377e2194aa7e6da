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
    }
}
