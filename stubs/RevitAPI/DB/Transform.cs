// Stand-in for Revit's Autodesk.Revit.DB.Transform: an affine map given by an origin and three basis vectors.
namespace Autodesk.Revit.DB
{
    public class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        public static Transform CreateTranslation(XYZ vector) => new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);

        /// <summary>
        /// The turn by the angle in radians about the axis through the origin.
        /// </summary>
        public static Transform CreateRotation(XYZ axis, double angle)
        {
            XYZ k = axis.Normalize();
            double cos = System.Math.Cos(angle), sin = System.Math.Sin(angle);
            XYZ Turn(XYZ v) => v * cos + k.CrossProduct(v) * sin + k * (k.DotProduct(v) * (1 - cos));
            return new Transform(XYZ.Zero, Turn(XYZ.BasisX), Turn(XYZ.BasisY), Turn(XYZ.BasisZ));
        }

        public XYZ Origin { get; set; }

        public XYZ BasisX { get; set; }

        public XYZ BasisY { get; set; }

        public XYZ BasisZ { get; set; }

        public bool IsIdentity =>
            Origin.IsAlmostEqualTo(XYZ.Zero) && BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

        public XYZ get_Basis(int dimension)
        {
            switch (dimension)
            {
                case 0: return BasisX;
                case 1: return BasisY;
                case 2: return BasisZ;
                default: throw new Autodesk.Revit.Exceptions.ArgumentException("The dimension must be 0, 1 or 2.", nameof(dimension));
            }
        }

        /// <summary>
        /// The inverse map; the basis must be orthonormal, as for placements.
        /// </summary>
        public Transform Inverse
        {
            get
            {
                // Builds the inverse by transposing the basis, which undoes only rotations and
                // reflections; Revit's Inverse also inverts a scaled or skewed basis, and this
                // stub gives a wrong map for one.
                var x = new XYZ(BasisX.X, BasisY.X, BasisZ.X);
                var y = new XYZ(BasisX.Y, BasisY.Y, BasisZ.Y);
                var z = new XYZ(BasisX.Z, BasisY.Z, BasisZ.Z);
                var inverse = new Transform(XYZ.Zero, x, y, z);
                inverse.Origin = inverse.OfVector(Origin).Negate();
                return inverse;
            }
        }

        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);

        public XYZ OfVector(XYZ vec) => BasisX * vec.X + BasisY * vec.Y + BasisZ * vec.Z;
    }
}
