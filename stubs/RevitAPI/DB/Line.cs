// Stand-in for Revit's Autodesk.Revit.DB.Line: a straight bound or unbound line.
using System;

namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        /// <summary>
        /// A fixed value here, whereas Revit reads this limit from Application.ShortCurveTolerance.
        /// </summary>
        public const double ShortCurveTolerance = 0.00256026455729167;

        private readonly XYZ _start;
        private readonly XYZ _end;

        private Line(XYZ origin, XYZ direction, XYZ start, XYZ end, bool bound)
        {
            Origin = origin;
            Direction = direction;
            _start = start;
            _end = end;
            IsBound = bound;
        }

        public XYZ Origin { get; }

        public XYZ Direction { get; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1 == null || endpoint2 == null) throw new ArgumentNullException(endpoint1 == null ? nameof(endpoint1) : nameof(endpoint2));
            // Revit throws ArgumentsInconsistentException, a subclass of ArgumentException, for
            // points this close.
            if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
                throw new Autodesk.Revit.Exceptions.ArgumentException("Curve length is too small for Revit's tolerance.", nameof(endpoint2));
            return new Line(endpoint1, (endpoint2 - endpoint1).Normalize(), endpoint1, endpoint2, true);
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (origin == null || direction == null) throw new ArgumentNullException(origin == null ? nameof(origin) : nameof(direction));
            if (direction.IsZeroLength()) throw new Autodesk.Revit.Exceptions.ArgumentException("The direction is zero length.", nameof(direction));
            return new Line(origin, direction.Normalize(), null, null, false);
        }

        public override XYZ GetEndPoint(int index)
        {
            if (!IsBound) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve is unbound.");
            if (index == 0) return _start;
            if (index == 1) return _end;
            throw new Autodesk.Revit.Exceptions.ArgumentException("The index must be 0 or 1.", nameof(index));
        }

        public override XYZ Evaluate(double parameter, bool normalized)
        {
            if (normalized)
            {
                if (!IsBound) throw new Autodesk.Revit.Exceptions.InvalidOperationException("An unbound curve has no normalized parameter.");
                return _start + (_end - _start) * parameter;
            }
            return Origin + Direction * parameter;
        }

        public override IntersectionResult Project(XYZ point)
        {
            double t = (point - Origin).DotProduct(Direction);
            if (IsBound) t = Math.Max(0, Math.Min(GetLengthInternal(), t));
            XYZ onLine = Origin + Direction * t;
            return new IntersectionResult(onLine, t, onLine.DistanceTo(point));
        }

        public override Curve Clone() => new Line(Origin, Direction, _start, _end, IsBound);

        internal override double GetLengthInternal() => _start.DistanceTo(_end);
    }
}
