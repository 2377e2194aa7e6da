// Stand-in for Revit's Autodesk.Revit.DB.Curve: a bounded or unbounded curve evaluated by parameter.
namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        internal Curve() { }

        public bool IsBound { get; internal set; }

        public Reference Reference { get; internal set; }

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
