// Stand-in for Revit's Autodesk.Revit.DB.SpatialElementBoundaryOptions: options for reading a room's boundary.
namespace Autodesk.Revit.DB
{
    public class SpatialElementBoundaryOptions
    {
        public SpatialElementBoundaryLocation SpatialElementBoundaryLocation { get; set; } = SpatialElementBoundaryLocation.Finish;

        public bool StoreFreeBoundaryFaces { get; set; }
    }
}
