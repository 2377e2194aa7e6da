// Stand-in for Revit's Autodesk.Revit.DB.BoundingBoxUV: a rectangle on a plane by its lower-left and upper-right corners.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxUV
    {
        public BoundingBoxUV() { }

        public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
        {
            Min = new UV(minU, minV);
            Max = new UV(maxU, maxV);
        }

        public UV Min { get; set; } = new UV();

        public UV Max { get; set; } = new UV();
    }
}
