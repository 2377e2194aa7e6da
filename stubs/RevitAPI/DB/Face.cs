// Stand-in for Revit's Autodesk.Revit.DB.Face: a bounded face of a solid with its edge loops.
namespace Autodesk.Revit.DB
{
    public abstract class Face : GeometryObject
    {
        internal Face() { }

        public EdgeArrayArray EdgeLoops { get; } = new EdgeArrayArray();

        public abstract double Area { get; }

        public Reference Reference { get; internal set; }

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out IntersectionResultArray _);

        public abstract SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results);

        public abstract IntersectionResult Project(XYZ point);

        public abstract Transform ComputeDerivatives(UV point);
    }
}
