// Stand-in for Revit's Autodesk.Revit.DB.CylindricalFace: a curved face (the stand-in builds only planar faces, so none is ever made).
namespace Autodesk.Revit.DB
{
    public class CylindricalFace : Face
    {
        internal CylindricalFace() { }

        public override double Area => 0d;
    }
}
