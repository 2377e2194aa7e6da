/*
 * Helpers on XYZ for building lines and planes, comparing vectors within a tolerance, measuring
 * the angle between vectors about a plane normal, and measuring distance to or projecting onto a
 * plane. The comparisons return false instead of throwing on null.
 */
using Autodesk.Revit.DB;
using System;

namespace BrinoNo.Geometry.Extensions
{
    public static class XYZExtensions
    {
        public const double VectorTolerance = 1.0e-6;

        public static Line NewLine(this XYZ start, XYZ end)
        {
            return LineUtils.NewLineBound(start, end);
        }

        public static Plane NewPlane(this XYZ origin, XYZ normal)
        {
            return Plane.CreateByNormalAndOrigin(normal, origin);
        }

        public static bool AreEqual(this XYZ v1, XYZ v2, double tolerance = VectorTolerance)
        {
            return v1 != null && v2 != null && v1.IsAlmostEqualTo(v2, tolerance);
        }

        /// <summary>
        /// True when both vectors point along the same line, in the same or the opposite sense.
        /// </summary>
        public static bool AreEqualInAnyDirection(this XYZ v1, XYZ v2, double tolerance = VectorTolerance)
        {
            // Zero-length vectors have no direction, so they count as not parallel, even to each
            // other.
            if (v1 == null || v2 == null || v1.IsZeroLength() || v2.IsZeroLength())
                return false;

            XYZ n1 = v1.Normalize();
            XYZ n2 = v2.Normalize();
            // Normalizing first makes length irrelevant, so (2,0,0) and (-5,0,0) match.
            return n1.IsAlmostEqualTo(n2, tolerance) || n1.IsAlmostEqualTo(n2.Negate(), tolerance);
        }

        /// <summary>
        /// Angle from v1 to v2 turning about the plane normal, counterclockwise, in [0, 2π). With
        /// useBetween0And180Returns the unsigned angle in [0, π] is returned instead.
        /// </summary>
        public static double GetAngleOnPlane(this XYZ v1, XYZ v2, Plane plane,
                                             bool useBetween0And180Returns,
                                             bool isReturnValueInDegrees,
                                             bool roundAngle)
        {
            // AngleOnPlaneTo measures counterclockwise about the normal, giving a value from 0 up
            // to 2π.
            double angle = v1.AngleOnPlaneTo(v2, plane.Normal);

            if (useBetween0And180Returns && angle > Math.PI)
            {
                // Folds reflex angles back, e.g. 3π/2 becomes π/2.
                angle = 2 * Math.PI - angle;
            }

            if (roundAngle)
            {
                angle = Math.Round(angle, 9);
                // After rounding, an angle just under 2π can equal the rounded 2π; it is set to 0
                // so a full turn and no turn agree.
                if (angle >= Math.Round(2 * Math.PI, 9))
                {
                    angle = 0;
                }
            }

            return isReturnValueInDegrees ? angle * 180.0 / Math.PI : angle;
        }

        public static double DistanceTo(this XYZ point, Plane plane)
        {
            // The absolute value makes the distance unsigned; with normal (0,0,1) at origin
            // (0,0,0), point (1,2,-3) gives 3.
            return Math.Abs(plane.Normal.DotProduct(point - plane.Origin));
        }

        public static XYZ GetOnPlane(this XYZ point, Plane plane)
        {
            return ProjectionUtils.PointProjectionOnPlane(plane, point);
        }
    }
}
