// Stand-in for Revit's Autodesk.Revit.DB.CylindricalFace: a part of a cylinder's side, from its origin up the axis by
// a height and around the axis by an angle from a start direction.
namespace Autodesk.Revit.DB
{
    public class CylindricalFace : Face
    {
        private const double Tolerance = 1.0e-9;
        private readonly XYZ _startDirection;
        private readonly double _radius;
        private readonly double _height;
        private readonly double _angle;

        internal CylindricalFace(XYZ origin, XYZ axis, XYZ startDirection, double radius, double height, double angle = 2 * System.Math.PI)
        {
            Origin = origin;
            Axis = axis.Normalize();
            _startDirection = (startDirection - Axis * startDirection.DotProduct(Axis)).Normalize();
            _radius = radius;
            _height = height;
            _angle = angle;
        }

        public XYZ Origin { get; }

        public XYZ Axis { get; }

        public override double Area => _radius * _angle * _height;

        /// <summary>
        /// A line meets the face where it crosses the cylinder within the face's height and angle.
        /// </summary>
        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = null;
            if (!(curve is Line line)) return SetComparisonResult.Disjoint;
            XYZ offset = Radial(line.Origin - Origin);
            XYZ direction = Radial(line.Direction);
            double a = direction.DotProduct(direction);
            double b = 2 * offset.DotProduct(direction);
            double c = offset.DotProduct(offset) - _radius * _radius;
            if (a < Tolerance)
                return System.Math.Abs(c) < Tolerance && Contains(line.Origin) ? SetComparisonResult.Subset : SetComparisonResult.Disjoint;
            double discriminant = b * b - 4 * a * c;
            if (discriminant < -Tolerance) return SetComparisonResult.Disjoint;
            double root = System.Math.Sqrt(System.Math.Max(0, discriminant));
            var found = new IntersectionResultArray();
            foreach (double t in root < Tolerance ? new[] { -b / (2 * a) } : new[] { (-b - root) / (2 * a), (-b + root) / (2 * a) })
            {
                if (line.IsBound && (t < -Tolerance || t > line.Length + Tolerance)) continue;
                XYZ point = line.Origin + line.Direction * t;
                if (Contains(point)) found.Append(new IntersectionResult(point, t, 0));
            }
            if (found.Size == 0) return SetComparisonResult.Disjoint;
            results = found;
            return SetComparisonResult.Overlap;
        }

        /// <summary>
        /// The nearest point of the cylinder, straight out from the axis; null when it lies off the face.
        /// </summary>
        public override IntersectionResult Project(XYZ point)
        {
            XYZ outward = Radial(point - Origin);
            if (outward.IsZeroLength()) return null;
            XYZ onFace = Origin + Axis * (point - Origin).DotProduct(Axis) + outward.Normalize() * _radius;
            return Contains(onFace)
                ? new IntersectionResult(onFace, 0, onFace.DistanceTo(point)) { UVPoint = new UV(_startDirection.AngleOnPlaneTo(outward, Axis), (point - Origin).DotProduct(Axis)) }
                : null;
        }

        /// <summary>
        /// At the point an angle around and a height up the axis: its tangent around, the axis, and the outward normal.
        /// </summary>
        public override Transform ComputeDerivatives(UV point)
        {
            XYZ outward = Transform.CreateRotation(Axis, point.U).OfVector(_startDirection);
            Transform derivatives = Transform.Identity;
            derivatives.Origin = Origin + Axis * point.V + outward * _radius;
            derivatives.BasisX = Axis.CrossProduct(outward) * _radius;
            derivatives.BasisY = Axis;
            derivatives.BasisZ = outward;
            return derivatives;
        }

        private XYZ Radial(XYZ vector) => vector - Axis * vector.DotProduct(Axis);

        private bool Contains(XYZ pointOnCylinder)
        {
            double up = (pointOnCylinder - Origin).DotProduct(Axis);
            if (up < -Tolerance || up > _height + Tolerance) return false;
            XYZ outward = Radial(pointOnCylinder - Origin);
            return outward.IsZeroLength() || _angle >= 2 * System.Math.PI - Tolerance
                || _startDirection.AngleOnPlaneTo(outward, Axis) <= _angle + Tolerance;
        }
    }
}
