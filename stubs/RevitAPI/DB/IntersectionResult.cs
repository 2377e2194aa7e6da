// Stand-in for Revit's Autodesk.Revit.DB.IntersectionResult: a point found on a curve or face with its parameter and distance.
namespace Autodesk.Revit.DB
{
    public class IntersectionResult
    {
        public IntersectionResult() { }

        internal IntersectionResult(XYZ point, double parameter, double distance)
        {
            XYZPoint = point;
            Parameter = parameter;
            Distance = distance;
        }

        public XYZ XYZPoint { get; internal set; }

        public UV UVPoint { get; internal set; }

        public double Parameter { get; internal set; }

        public double Distance { get; internal set; }
    }
}
