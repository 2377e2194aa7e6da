// Stand-in for Revit's Autodesk.Revit.DB.Arc: a circular arc through two end points and a point on it.
using System;

namespace Autodesk.Revit.DB
{
    public class Arc : Curve
    {
        private readonly double _startAngle;
        private readonly double _endAngle;

        private Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection, double startAngle, double endAngle)
        {
            Center = center;
            Radius = radius;
            XDirection = xDirection;
            YDirection = yDirection;
            Normal = xDirection.CrossProduct(yDirection);
            _startAngle = startAngle;
            _endAngle = endAngle;
            IsBound = true;
        }

        public XYZ Center { get; }

        public override bool IsCyclic => true;

        public double Radius { get; }

        public XYZ XDirection { get; }

        public XYZ YDirection { get; }

        public XYZ Normal { get; }

        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            if (end0 == null || end1 == null || pointOnArc == null) throw new ArgumentNullException(end0 == null ? nameof(end0) : end1 == null ? nameof(end1) : nameof(pointOnArc));
            XYZ a = end1 - end0, b = pointOnArc - end0;
            XYZ normal = a.CrossProduct(b);
            if (normal.IsZeroLength()) throw new Autodesk.Revit.Exceptions.ArgumentException("The points are collinear.", nameof(pointOnArc));
            double n2 = normal.DotProduct(normal);
            XYZ center = end0 + (b.CrossProduct(normal) * a.DotProduct(a) + normal.CrossProduct(a) * b.DotProduct(b)) / (2 * n2);
            XYZ x = (end0 - center).Normalize();
            XYZ y = normal.Normalize().CrossProduct(x);
            double radius = end0.DistanceTo(center);
            double mid = AngleOf(pointOnArc, center, x, y), end = AngleOf(end1, center, x, y);
            return mid <= end ? new Arc(center, radius, x, y, 0, end) : new Arc(center, radius, x, y.Negate(), 0, 2 * Math.PI - end);
        }

        public override XYZ GetEndPoint(int index)
        {
            if (index != 0 && index != 1) throw new Autodesk.Revit.Exceptions.ArgumentException("The index must be 0 or 1.", nameof(index));
            return PointAt(index == 0 ? _startAngle : _endAngle);
        }

        public override XYZ Evaluate(double parameter, bool normalized) =>
            PointAt(normalized ? _startAngle + parameter * (_endAngle - _startAngle) : parameter);

        public override IntersectionResult Project(XYZ point)
        {
            // Revit's Project gives the nearest point of the curve; this stub clamps the point's
            // angle to the arc's range, so a point whose angle lies past the end always maps to
            // the end point, even when the start point is nearer.
            double angle = Math.Min(Math.Max(AngleOf(point, Center, XDirection, YDirection), _startAngle), _endAngle);
            XYZ onArc = PointAt(angle);
            return new IntersectionResult(onArc, angle, onArc.DistanceTo(point));
        }

        public override Curve Clone() => new Arc(Center, Radius, XDirection, YDirection, _startAngle, _endAngle);

        internal override double GetLengthInternal() => Radius * (_endAngle - _startAngle);

        private XYZ PointAt(double angle) => Center + XDirection * (Radius * Math.Cos(angle)) + YDirection * (Radius * Math.Sin(angle));

        private static double AngleOf(XYZ point, XYZ center, XYZ x, XYZ y)
        {
            XYZ v = point - center;
            double angle = Math.Atan2(v.DotProduct(y), v.DotProduct(x));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }
    }
}
