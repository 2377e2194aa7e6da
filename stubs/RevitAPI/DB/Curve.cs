// Stand-in for Revit's Autodesk.Revit.DB.Curve: a bounded or unbounded curve evaluated by parameter.
namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        internal Curve() { }

        public bool IsBound { get; internal set; }

        public Reference Reference { get; internal set; }

        public virtual bool IsCyclic => false;

        /// <summary>
        /// Where two lines meet (Overlap with the point), or whether they coincide (Equal,
        /// Subset, Superset); the stand-in intersects lines only.
        /// </summary>
        public virtual SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            if (!(this is Line a) || !(curve is Line b))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The stand-in intersects lines only.");
            XYZ cross = a.Direction.CrossProduct(b.Direction);
            XYZ gap = b.Origin - a.Origin;
            if (cross.IsZeroLength())
            {
                if ((gap - a.Direction * gap.DotProduct(a.Direction)).GetLength() > 1.0e-9) return SetComparisonResult.Disjoint;
                if (!a.IsBound && !b.IsBound) return SetComparisonResult.Equal;
                if (!a.IsBound) return SetComparisonResult.Superset;
                if (!b.IsBound) return SetComparisonResult.Subset;
                double b0 = (b.GetEndPoint(0) - a.Origin).DotProduct(a.Direction), b1 = (b.GetEndPoint(1) - a.Origin).DotProduct(a.Direction);
                return System.Math.Max(b0, b1) < -1.0e-9 || System.Math.Min(b0, b1) > a.Length + 1.0e-9 ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
            }
            if (System.Math.Abs(gap.DotProduct(cross)) > 1.0e-9 * cross.GetLength() * System.Math.Max(1, gap.GetLength())) return SetComparisonResult.Disjoint;
            double t = gap.CrossProduct(b.Direction).DotProduct(cross) / cross.DotProduct(cross);
            double u = gap.CrossProduct(a.Direction).DotProduct(cross) / cross.DotProduct(cross);
            if ((a.IsBound && (t < -1.0e-9 || t > a.Length + 1.0e-9)) || (b.IsBound && (u < -1.0e-9 || u > b.Length + 1.0e-9)))
                return SetComparisonResult.Disjoint;
            resultArray = new IntersectionResultArray();
            resultArray.Append(new IntersectionResult(a.Origin + a.Direction * t, t, 0));
            return SetComparisonResult.Overlap;
        }

        /// <summary>
        /// A copy moved by the transform; the stand-in maps bound curves by their end points and
        /// middle point.
        /// </summary>
        public virtual Curve CreateTransformed(Transform transform)
        {
            if (this is Line line)
                return line.IsBound
                    ? Line.CreateBound(transform.OfPoint(line.GetEndPoint(0)), transform.OfPoint(line.GetEndPoint(1)))
                    : Line.CreateUnbound(transform.OfPoint(line.Origin), transform.OfVector(line.Direction));
            return Arc.Create(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)), transform.OfPoint(Evaluate(0.5, true)));
        }

        /// <summary>
        /// Points along the curve: the ends of a line, 16 segments of any other curve.
        /// </summary>
        public virtual System.Collections.Generic.IList<XYZ> Tessellate()
        {
            var points = new System.Collections.Generic.List<XYZ>();
            int segments = this is Line ? 1 : 16;
            for (int i = 0; i <= segments; i++) points.Add(Evaluate((double)i / segments, true));
            return points;
        }

        public double Length => IsBound ? GetLengthInternal() : double.PositiveInfinity;

        public double ApproximateLength => Length;

        public abstract XYZ GetEndPoint(int index);

        public abstract XYZ Evaluate(double parameter, bool normalized);

        public abstract IntersectionResult Project(XYZ point);

        public double Distance(XYZ point) => Project(point).Distance;

        /// <summary>
        /// The raw parameter of an end: its distance along the curve from the start.
        /// </summary>
        public virtual double GetEndParameter(int index) => index == 0 ? 0d : GetLengthInternal();

        public abstract Curve Clone();

        public void MakeUnbound() { IsBound = false; }

        internal abstract double GetLengthInternal();
    }
}
