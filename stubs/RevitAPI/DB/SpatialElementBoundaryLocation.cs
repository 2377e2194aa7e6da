// Stand-in for Revit's Autodesk.Revit.DB.SpatialElementBoundaryLocation: which face of the bounding elements a boundary follows.
namespace Autodesk.Revit.DB
{
    public enum SpatialElementBoundaryLocation
    {
        Finish = 0,
        Center = 1,
        CoreBoundary = 2,
        CoreCenter = 3,
    }
}
