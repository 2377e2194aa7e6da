// Stand-in for Revit's Autodesk.Revit.DB.SpatialElementBoundaryOptions: options for reading a room's boundary.
namespace Autodesk.Revit.DB
{
    public class SpatialElementBoundaryOptions
    {
    }
}
