// Stand-in for Revit's Autodesk.Revit.DB.BoundingBoxXYZ: an axis-aligned box (in its transform's coordinates), e.g. a view's crop box.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ
    {
        public BoundingBoxXYZ() { }

        public XYZ Min { get; set; } = XYZ.Zero;

        public XYZ Max { get; set; } = XYZ.Zero;

        public Transform Transform { get; set; } = Transform.Identity;

        public bool Enabled { get; set; } = true;
    }
}
