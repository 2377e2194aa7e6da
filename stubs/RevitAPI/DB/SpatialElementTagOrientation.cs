// Stand-in for Revit's Autodesk.Revit.DB.SpatialElementTagOrientation: how a room, space or area tag is turned in its view.
namespace Autodesk.Revit.DB
{
    public enum SpatialElementTagOrientation
    {
        Horizontal,
        Vertical,
        Model
    }
}
