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

        public abstract Curve Clone();

        public void MakeUnbound() { IsBound = false; }

        internal abstract double GetLengthInternal();
    }
}
