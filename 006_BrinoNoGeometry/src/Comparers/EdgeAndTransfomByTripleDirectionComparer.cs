using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Geometry.Comparers
{
    /// <summary>
    /// Orders edges by their middle points along the first direction, then the second, then the
    /// third; positions closer than the tolerance count as equal.
    /// </summary>
    public class EdgeAndTransfomByTripleDirectionComparer : IComparer<EdgeAndTransfom>
    {
        private const double Tolerance = 1.0e-6;
        private readonly XYZ[] _directions;

        public EdgeAndTransfomByTripleDirectionComparer(XYZ first, XYZ second, XYZ third)
        {
            _directions = new[] { first.Normalize(), second.Normalize(), third.Normalize() };
        }

        public int Compare(EdgeAndTransfom x, EdgeAndTransfom y)
        {
            XYZ a = Middle(x.GetCurveInModelCoordinates());
            XYZ b = Middle(y.GetCurveInModelCoordinates());
            foreach (XYZ direction in _directions)
            {
                double difference = a.DotProduct(direction) - b.DotProduct(direction);
                if (Math.Abs(difference) > Tolerance)
                    return difference < 0 ? -1 : 1;
            }
            return 0;
        }

        private static XYZ Middle(Curve curve) => (curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2;
    }
}
