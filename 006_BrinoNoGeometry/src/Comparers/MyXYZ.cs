using System;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry.Comparers
{
    /// <summary>
    /// A point usable as a dictionary key: points equal within 1e-6 compare equal.
    /// </summary>
    public class MyXYZ
    {
        public XYZ point;

        public MyXYZ(XYZ point)
        {
            this.point = point;
        }

        public override bool Equals(object obj) => obj is MyXYZ other && point.IsAlmostEqualTo(other.point, 1.0e-6);

        public override int GetHashCode() =>
            Math.Round(point.X, 5).GetHashCode() ^ (Math.Round(point.Y, 5).GetHashCode() * 397) ^ (Math.Round(point.Z, 5).GetHashCode() * 7919);
    }
}
