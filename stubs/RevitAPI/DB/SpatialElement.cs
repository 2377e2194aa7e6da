// Stand-in for Revit's Autodesk.Revit.DB.SpatialElement: a room, space or area, bounded by closed loops of segments on its level and rising to its unbounded height.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class SpatialElement : Element
    {
        private const double Tolerance = 1e-6;
        private readonly List<List<BoundarySegment>> _loops = new List<List<BoundarySegment>>();

        internal SpatialElement() { }

        public string Number
        {
            get => get_Parameter(BuiltInParameter.ROOM_NUMBER)?.AsString() ?? string.Empty;
            set
            {
                Parameter number = get_Parameter(BuiltInParameter.ROOM_NUMBER) ?? AddParameter(BuiltInParameter.ROOM_NUMBER, "Number", StorageType.String, string.Empty);
                number.Set(value);
            }
        }

        public Level Level => Document?.GetElement(LevelId) as Level;

        /// <summary>Plan area of the outer loop less the inner loops; 0 when the element is not enclosed.</summary>
        public double Area => _loops.Count == 0 ? 0d : Math.Max(0d, _loops.Select(l => SignedArea(l)).Sum(a => a) * Math.Sign(SignedArea(_loops[0])));

        public double Perimeter => _loops.SelectMany(l => l).Sum(s => s.GetCurve().Length);

        internal double UnboundedHeightInternal { get; set; } = 10d;

        internal double BaseElevation => Level?.ProjectElevation ?? 0d;

        /// <summary>
        /// The boundary loops as drawn and raised by the unbounded height; none when not enclosed.
        /// </summary>
        internal override IList<GeometryObject> BuildGeometry(Options options)
        {
            if (_loops.Count == 0) return base.BuildGeometry(options);
            Transform up = Transform.CreateTranslation(XYZ.BasisZ * UnboundedHeightInternal);
            return _loops.SelectMany(l => l).SelectMany(s => new GeometryObject[] { s.GetCurve(), s.GetCurve().CreateTransformed(up) }).ToList();
        }

        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
        {
            // Beyond this null check the options are ignored, so every boundary location gives the
            // same loops, unlike Revit, which measures from the chosen location.
            if (options == null) throw new ArgumentNullException(nameof(options));
            if (_loops.Count == 0) return null;
            return _loops.Select(l => (IList<BoundarySegment>)l.ToList()).ToList();
        }

        /// <summary>Adds a closed loop (the first loop is the outer one) of curves, each with the id of the element that bounds it.</summary>
        internal void AddBoundaryLoopInternal(IEnumerable<KeyValuePair<Curve, ElementId>> segments)
        {
            _loops.Add(segments.Select(s => new BoundarySegment(s.Key, s.Value)).ToList());
        }

        internal bool ContainsPoint(XYZ point, bool planOnly)
        {
            if (point == null || _loops.Count == 0) return false;
            if (!planOnly && (point.Z < BaseElevation - Tolerance || point.Z > BaseElevation + UnboundedHeightInternal + Tolerance)) return false;
            if (_loops.Any(l => OnLoop(l, point))) return true;
            int inside = _loops.Count(l => Winds(l, point));
            return inside % 2 == 1;
        }

        /// <summary>
        /// Each segment is sampled at eight points, so Area is exact only for straight boundaries,
        /// unlike Revit, whose area follows arcs exactly.
        /// </summary>
        private static List<XYZ> Polygon(List<BoundarySegment> loop) =>
            loop.SelectMany(s =>
            {
                Curve c = s.GetCurve();
                return Enumerable.Range(0, 8).Select(i => c.Evaluate(i / 8d, true));
            }).ToList();

        private static double SignedArea(List<BoundarySegment> loop)
        {
            List<XYZ> p = Polygon(loop);
            double sum = 0;
            for (int i = 0; i < p.Count; i++)
            {
                XYZ a = p[i], b = p[(i + 1) % p.Count];
                sum += a.X * b.Y - b.X * a.Y;
            }
            return sum / 2;
        }

        private static bool Winds(List<BoundarySegment> loop, XYZ point)
        {
            List<XYZ> p = Polygon(loop);
            bool inside = false;
            for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
            {
                if ((p[i].Y > point.Y) != (p[j].Y > point.Y)
                    && point.X < (p[j].X - p[i].X) * (point.Y - p[i].Y) / (p[j].Y - p[i].Y) + p[i].X)
                    inside = !inside;
            }
            return inside;
        }

        private static bool OnLoop(List<BoundarySegment> loop, XYZ point)
        {
            var flat = new XYZ(point.X, point.Y, 0);
            return loop.Any(s =>
            {
                Curve c = s.GetCurve();
                XYZ a = c.GetEndPoint(0), b = c.GetEndPoint(1);
                if (!(c is Line)) return false;
                Line plan = Line.CreateBound(new XYZ(a.X, a.Y, 0), new XYZ(b.X, b.Y, 0));
                return plan.Distance(flat) < Tolerance;
            });
        }
    }
}
