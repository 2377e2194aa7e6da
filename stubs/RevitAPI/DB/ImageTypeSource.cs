// Stand-in for Revit's Autodesk.Revit.DB.ImageTypeSource: whether an image type is linked to its file or imported.
namespace Autodesk.Revit.DB
{
    public enum ImageTypeSource
    {
        Link = 0,
        Import = 1,
    }
}
