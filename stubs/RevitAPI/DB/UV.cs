// Stand-in for Revit's Autodesk.Revit.DB.UV: a point or vector in two coordinates.
namespace Autodesk.Revit.DB
{
    public class UV
    {
        public UV() { }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }

        public double V { get; }

        public override string ToString() => "(" + U + ", " + V + ")";
    }
}
