// Stand-in for Revit's Autodesk.Revit.DB.ImagePlacementOptions: where an image instance is placed.
namespace Autodesk.Revit.DB
{
    public class ImagePlacementOptions
    {
        public XYZ Location { get; set; } = XYZ.Zero;
    }
}
