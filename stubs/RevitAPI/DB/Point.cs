// Stand-in for Revit's Autodesk.Revit.DB.Point: a point in an element's geometry.
namespace Autodesk.Revit.DB
{
    public class Point : GeometryObject
    {
        private Point(XYZ coord) { Coord = coord; }

        public XYZ Coord { get; }

        public Reference Reference { get; internal set; }

        public static Point Create(XYZ coord) => new Point(coord ?? throw new System.ArgumentNullException(nameof(coord)));
    }
}
