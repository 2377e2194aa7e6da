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
        public static bool IsVectorPointingToSide(this XYZ vector, XYZ side, double tolerance)
        {
            return vector.DotProduct(side) > tolerance;
        }

        public static bool IsVectorPointingToSide(this XYZ vector, XYZ side)
        {
            return IsVectorPointingToSide(vector, side, 1.0e-9);
        }

        /// <summary>
        /// The angle (radians, -pi/2 to pi/2) by which a cut square to the vector must turn about
        /// the axis to lie on a plane of the given normal; 0 when the plane is square to the vector.
        /// </summary>
        public static double GetMinSlopeWithSignOnPlaneXXX(this XYZ vector, XYZ planeNormal, XYZ axis)
        {
            XYZ a = axis.Normalize();
            XYZ v = (vector - a * vector.DotProduct(a)).Normalize();
            XYZ n = planeNormal - a * planeNormal.DotProduct(a);
            if (n.GetLength() < 1.0e-9)
                return 0;
            n = n.Normalize();
            double angle = System.Math.Atan2(v.CrossProduct(n).DotProduct(a), v.DotProduct(n));
            if (angle > System.Math.PI / 2) angle -= System.Math.PI;
            if (angle < -System.Math.PI / 2) angle += System.Math.PI;
            return angle;
        }

        public static bool IsVectorsEqualAnySide(this XYZ first, XYZ second)
        {
            XYZ a = first.Normalize();
            XYZ b = second.Normalize();
            return a.IsAlmostEqualTo(b, Tolerance) || a.IsAlmostEqualTo(b.Negate(), Tolerance);
        }

        public static bool IsVectorsEqual(this XYZ first, XYZ second)
        {
            return first.IsAlmostEqualTo(second, Tolerance);
        }

        /// <summary>
        /// True when the vectors lie along one line, either way; a zero vector is parallel to none.
        /// </summary>
        public static bool IsParallel(this XYZ first, XYZ second)
        {
            return !first.IsZeroLength() && !second.IsZeroLength() && IsVectorsEqualAnySide(first, second);
        }

        public static bool AreParallel(this XYZ first, XYZ second) => IsParallel(first, second);

        public static bool IsCollinearVectors(this XYZ first, XYZ second) => IsParallel(first, second);

        public static XYZ GetCrossProduct(this XYZ first, XYZ second) => first.CrossProduct(second).Normalize();

        /// <summary>
        /// The curve's direction flattened onto the horizontal plane.
        /// </summary>
        public static XYZ GetVectorOfCurveByXY(this Curve curve)
        {
            XYZ vector = GetVectorOfCurve(curve);
            return new XYZ(vector.X, vector.Y, 0).Normalize();
        }

        /// <summary>
        /// The line's direction turned, when needed, to point towards +X (or +Y, then +Z).
        /// </summary>
        public static XYZ GetVectorOfCurveByToPositiveDirection(Line line)
        {
            XYZ vector = line.Direction;
            double sign = Math.Abs(vector.X) > Tolerance ? vector.X : Math.Abs(vector.Y) > Tolerance ? vector.Y : vector.Z;
            return sign < 0 ? vector.Negate() : vector;
        }

        /// <summary>
        /// The axis across the instance's hand and facing.
        /// </summary>
        public static XYZ GetFamilyInstanceCrossProduct(FamilyInstance familyInstance)
        {
            return familyInstance.HandOrientation.CrossProduct(familyInstance.FacingOrientation);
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

        /// <summary>
        /// The vector laid flat in plan: its X and Y, normalized.
        /// </summary>
        public static XYZ Get2DVector(XYZ vector)
        {
            return new XYZ(vector.X, vector.Y, 0).Normalize();
        }
    }
}
