// Stand-in for Revit's Autodesk.Revit.DB.SketchPlane: a named work plane element.
namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        private readonly Plane _plane;

        internal SketchPlane(Plane plane)
        {
            _plane = plane;
        }

        public Plane GetPlane() => _plane;

        public static SketchPlane Create(Document document, Plane plane)
        {
            // This stub adds the element without checking for an open transaction, unlike Revit,
            // which requires one.
            if (document == null || plane == null) throw new System.ArgumentNullException(document == null ? nameof(document) : nameof(plane));
            return document.AddElement(new SketchPlane(plane));
        }
    }
}
