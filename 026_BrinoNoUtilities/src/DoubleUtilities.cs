/*
 * Compares doubles so that values within the absolute Tolerance of 1e-9 count as equal. This lets
 * results that differ only by rounding compare as the same.
 */
using System;

namespace BrinoNo.Utilities
{
    public static class DoubleUtilities
    {
        public const double Tolerance = 1.0e-9;

        public static bool IsDoublesEqual(this double x, double y)
        {
            return Math.Abs(x - y) < Tolerance;
        }

        public static bool IsLessOrEqual(double x, double y)
        {
            return x < y || IsDoublesEqual(x, y);
        }

        public static bool IsMoreOrEqual(double x, double y)
        {
            return x > y || IsDoublesEqual(x, y);
        }

        public static bool IsZero(this double x) => IsDoublesEqual(x, 0);

        public static bool IsMoreAndNotEqual(this double x, double y)
        {
            return x > y && !IsDoublesEqual(x, y);
        }

        public static bool IsBetween(double x, double min, double max)
        {
            return IsMoreOrEqual(x, min) && IsLessOrEqual(x, max);
        }

        public static double SafeCos(double angle)
        {
            double cos = Math.Cos(angle);
            // Math.Cos(Math.PI / 2) returns about 6e-17 rather than 0, so near-zero cosines are
            // snapped to exactly 0.
            return IsDoublesEqual(cos, 0) ? 0 : cos;
        }
    }
}
