// Stand-in for Revit's Autodesk.Revit.DB.Plane: an unbounded plane given by its origin and a right-handed basis.
namespace Autodesk.Revit.DB
{
    public class Plane
    {
        private Plane(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal)
        {
            Origin = origin;
            XVec = xVec;
            YVec = yVec;
            Normal = normal;
        }

        public XYZ Origin { get; }

        public XYZ XVec { get; }

        public XYZ YVec { get; }

        public XYZ Normal { get; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            // A null argument throws System.ArgumentNullException here, while Revit throws
            // Autodesk.Revit.Exceptions.ArgumentNullException.
            if (normal == null || origin == null) throw new System.ArgumentNullException(normal == null ? nameof(normal) : nameof(origin));
            if (normal.IsZeroLength()) throw new Autodesk.Revit.Exceptions.ArgumentException("The normal is zero length.", nameof(normal));
            XYZ n = normal.Normalize();
            XYZ helper = System.Math.Abs(n.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            XYZ x = helper.CrossProduct(n).Normalize();
            return new Plane(origin, x, n.CrossProduct(x).Normalize(), n);
        }

        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            if (origin == null || basisX == null || basisY == null) throw new System.ArgumentNullException(origin == null ? nameof(origin) : basisX == null ? nameof(basisX) : nameof(basisY));
            if (!basisX.IsUnitLength() || !basisY.IsUnitLength() || System.Math.Abs(basisX.DotProduct(basisY)) > 1.0e-9)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The basis vectors must be of unit length and orthogonal.", nameof(basisY));
            return new Plane(origin, basisX, basisY, basisX.CrossProduct(basisY));
        }
    }
}
