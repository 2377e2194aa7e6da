using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.InsertExtensions.Common.EqualityComparers
{
    /// <summary>
    /// Points equal when their coordinates round to the same value.
    /// </summary>
    public class PointEqualityComparer : IEqualityComparer<XYZ>
    {
        private readonly int _decimals;

        public PointEqualityComparer()
        {
            _decimals = 6;
        }

        public bool Equals(XYZ point1, XYZ point2)
        {
            if (point1 == null || point2 == null)
            {
                return point1 == point2;
            }
            return Round(point1.X) == Round(point2.X) && Round(point1.Y) == Round(point2.Y) && Round(point1.Z) == Round(point2.Z);
        }

        public int GetHashCode(XYZ point)
        {
            return Round(point.X).GetHashCode() ^ (Round(point.Y).GetHashCode() * 397) ^ (Round(point.Z).GetHashCode() * 7919);
        }

        private double Round(double value)
        {
            return Math.Round(value, _decimals) + 0.0;
        }
    }
}
