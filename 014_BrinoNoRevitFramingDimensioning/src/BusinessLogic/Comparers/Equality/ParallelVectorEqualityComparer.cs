using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Vectors are equal when they are parallel, in the same or the opposite sense. Their unit
    /// vectors are compared by the given point comparer, or within 1e-9 without one.
    /// </summary>
    public class ParallelVectorEqualityComparer : IEqualityComparer<XYZ>
    {
        private const double Tolerance = 1.0e-9;
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;

        public ParallelVectorEqualityComparer()
        {
        }

        public ParallelVectorEqualityComparer(IEqualityComparer<XYZ> pointEqualityComparer)
        {
            _pointEqualityComparer = pointEqualityComparer;
        }

        public bool Equals(XYZ vector1, XYZ vector2)
        {
            return _pointEqualityComparer != null
                ? _pointEqualityComparer.Equals(Sense(vector1), Sense(vector2))
                : Sense(vector1).IsAlmostEqualTo(Sense(vector2), Tolerance);
        }

        public int GetHashCode(XYZ vector)
        {
            return _pointEqualityComparer != null ? _pointEqualityComparer.GetHashCode(Sense(vector)) : 0;
        }

        /// <summary>
        /// The unit vector turned so that its first coordinate that is not zero is positive.
        /// </summary>
        private XYZ Sense(XYZ vector)
        {
            var unit = vector.Normalize();
            foreach (var coordinate in new[] { unit.X, unit.Y, unit.Z })
            {
                bool isZero = _pointEqualityComparer != null
                    ? _pointEqualityComparer.Equals(new XYZ(coordinate, 0, 0), XYZ.Zero)
                    : Math.Abs(coordinate) < Tolerance;
                if (!isZero)
                    return coordinate < 0 ? unit.Negate() : unit;
            }
            return unit;
        }
    }
}
