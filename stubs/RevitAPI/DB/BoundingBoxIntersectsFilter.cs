// Stand-in for Revit's Autodesk.Revit.DB.BoundingBoxIntersectsFilter: passes elements whose bounding box meets an outline.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxIntersectsFilter : ElementQuickFilter
    {
        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, 0d, false) { }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance) : this(outline, tolerance, false) { }

        public BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted) : base(inverted)
        {
            Outline = outline ?? throw new System.ArgumentNullException(nameof(outline));
            Tolerance = tolerance;
        }

        public Outline Outline { get; }

        public double Tolerance { get; set; }

        internal override bool Passes(Element element)
        {
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            return box != null && Outline.Intersects(new Outline(box.Min, box.Max), Tolerance);
        }
    }
}
