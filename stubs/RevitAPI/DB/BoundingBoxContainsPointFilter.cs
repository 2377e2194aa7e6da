// Stand-in for Revit's Autodesk.Revit.DB.BoundingBoxContainsPointFilter: passes elements whose bounding box holds a point.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxContainsPointFilter : ElementQuickFilter
    {
        public BoundingBoxContainsPointFilter(XYZ point) : this(point, 0d, false) { }

        public BoundingBoxContainsPointFilter(XYZ point, double tolerance, bool inverted) : base(inverted)
        {
            // A null point is kept here; Revit's constructor throws ArgumentNullException.
            Point = point;
            Tolerance = tolerance;
        }

        public XYZ Point { get; }

        public double Tolerance { get; }

        internal override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null && new Outline(box.Min, box.Max).Contains(Point, Tolerance);
        }
    }
}
