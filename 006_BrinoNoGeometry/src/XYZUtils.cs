using System;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class XYZUtils
    {
        /// <summary>
        /// True when each coordinate differs by less than the tolerance.
        /// </summary>
        public static bool IsTwoPointsEqualByDoubleComparison(this XYZ first, XYZ second, double tolerance)
        {
            return Math.Abs(first.X - second.X) < tolerance && Math.Abs(first.Y - second.Y) < tolerance && Math.Abs(first.Z - second.Z) < tolerance;
        }
    }
}
