using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class CurveComparisonExtensions
    {
        /// <summary>
        /// The start and end point of a bound curve.
        /// </summary>
        public static List<XYZ> GetEndPoints(this Curve curve)
        {
            return new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) };
        }

        /// <summary>
        /// True when both curves join the same two points, in either direction, within the
        /// tolerance.
        /// </summary>
        public static bool IsCurvesEqualAnyDirection(this Curve curve, Curve other, double tolerance)
        {
            if (curve == null || other == null || !curve.IsBound || !other.IsBound)
                return false;
            XYZ s1 = curve.GetEndPoint(0), e1 = curve.GetEndPoint(1);
            XYZ s2 = other.GetEndPoint(0), e2 = other.GetEndPoint(1);
            return (s1.IsTwoPointsEqualByDoubleComparison(s2, tolerance) && e1.IsTwoPointsEqualByDoubleComparison(e2, tolerance))
                || (s1.IsTwoPointsEqualByDoubleComparison(e2, tolerance) && e1.IsTwoPointsEqualByDoubleComparison(s2, tolerance));
        }

        /// <summary>
        /// True when every point lies on the curve (an unbound curve counts as its whole line).
        /// </summary>
        public static bool ArePointsOnCurve(this Curve curve, IEnumerable<XYZ> points, double tolerance = 1.0e-6)
        {
            return points.All(p => curve.Distance(p) < tolerance);
        }
    }
}
