// Stand-in for Revit's Autodesk.Revit.DB.GeometryObject: the base of curves, faces and solids.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
        internal GeometryObject() { }
    }
}
