using Autodesk.Revit.DB;
using BrinoNo.Geometry;
using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ParallelVectorEqualityComparer : IEqualityComparer<XYZ>
    {
        public bool Equals(XYZ vector1, XYZ vector2)
        {
            return VectorUtils.IsVectorsEqualAnySide(vector1, vector2);
        }

        public int GetHashCode(XYZ vector)
        {
            XYZ direction = vector.Normalize();
            double sign = Math.Round(direction.X, 5) != 0 ? Math.Sign(direction.X)
                : Math.Round(direction.Y, 5) != 0 ? Math.Sign(direction.Y) : Math.Sign(direction.Z);
            return new Geometry.Comparers.MyXYZ(direction.Multiply(sign)).GetHashCode();
        }
    }
}
