// Stand-in for Revit's Autodesk.Revit.DB.Edge: a straight boundary edge of a face, shared by the faces it joins in a solid.
namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        private readonly Curve _curve;

        internal Edge(Curve curve)
        {
            _curve = curve;
        }

        public double ApproximateLength => _curve.Length;

        public Reference Reference { get; internal set; }

        public System.Collections.Generic.IList<XYZ> Tessellate() => _curve.Tessellate();

        /// <summary>
        /// A reference to the edge's start (0) or end (1) vertex.
        /// </summary>
        public Reference GetEndPointReference(int index)
        {
            if (Reference == null) return null;
            return new Reference(Reference.ElementId, Point.Create(_curve.GetEndPoint(index)));
        }

        public Curve AsCurve() => _curve.Clone();

        public XYZ Evaluate(double param) => _curve.Evaluate(param, true);

        internal bool HasEnds(XYZ a, XYZ b) =>
            (_curve.GetEndPoint(0).IsAlmostEqualTo(a) && _curve.GetEndPoint(1).IsAlmostEqualTo(b)) ||
            (_curve.GetEndPoint(0).IsAlmostEqualTo(b) && _curve.GetEndPoint(1).IsAlmostEqualTo(a));
    }
}
