// Stand-in for Revit's Autodesk.Revit.DB.ShellLayerType: the exterior or interior side of a host's shell.
namespace Autodesk.Revit.DB
{
    public enum ShellLayerType
    {
        Exterior = 0,
        Interior = 1
    }
}
