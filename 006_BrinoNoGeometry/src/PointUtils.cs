using Autodesk.Revit.DB;

namespace BrinoNo.Geometry
{
    public static class PointUtils
    {
        public static XYZ GetXYZWithZ(XYZ point, double z)
        {
            return new XYZ(point.X, point.Y, z);
        }
    }
}
