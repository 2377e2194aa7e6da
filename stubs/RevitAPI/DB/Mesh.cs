// Stand-in for Revit's Autodesk.Revit.DB.Mesh: a triangulated surface (the stand-in builds only solids, so none is ever made).
namespace Autodesk.Revit.DB
{
    public class Mesh : GeometryObject
    {
        internal Mesh() { }
    }
}
