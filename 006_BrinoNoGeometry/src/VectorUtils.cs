using System;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class VectorUtils
    {
        private const double Tolerance = 1.0e-6;

        /// <summary>
        /// The unit vector from one point to another.
        /// </summary>
        public static XYZ GetVector(this XYZ from, XYZ to)
        {
            return (to - from).Normalize();
        }

        public static XYZ GetVectorOfCurve(this Curve curve)
        {
            if (curve is Line line && !line.IsBound)
                return line.Direction;
            return GetVector(curve.GetEndPoint(0), curve.GetEndPoint(1));
        }

        /// <summary>
        /// True when the vector has a component along side larger than the tolerance.
        /// </summary>
        public static bool IsVectorPointingToSide(XYZ vector, XYZ side, double tolerance)
        {
            return vector.DotProduct(side) > tolerance;
        }

        public static bool IsVectorsEqualAnySide(XYZ first, XYZ second)
        {
            XYZ a = first.Normalize();
            XYZ b = second.Normalize();
            return a.IsAlmostEqualTo(b, Tolerance) || a.IsAlmostEqualTo(b.Negate(), Tolerance);
        }

        public static bool IsVectorsPerpendicular(XYZ first, XYZ second)
        {
            return Math.Abs(first.Normalize().DotProduct(second.Normalize())) < Tolerance;
        }

        /// <summary>
        /// The vector turned about the axis by the angle in radians.
        /// </summary>
        public static XYZ RotateVector(this XYZ vector, XYZ axis, double angle)
        {
            return Transform.CreateRotation(axis, angle).OfVector(vector);
        }

        /// <summary>
        /// The vector, or its reverse, whichever points the way of the guide.
        /// </summary>
        public static XYZ PickVector(XYZ vector, XYZ guide)
        {
            return vector.DotProduct(guide) < 0 ? vector.Negate() : vector;
        }
    }
}
