using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static partial class BoundingBoxUtils
    {
        public static XYZ GetBoundingBoxMidPoint(BoundingBoxXYZ boundingBox) => (boundingBox.Min + boundingBox.Max) / 2.0;
    }
}
