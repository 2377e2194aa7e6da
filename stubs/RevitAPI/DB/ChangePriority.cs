// Stand-in for Revit's Autodesk.Revit.DB.ChangePriority: the order group an updater runs in.
namespace Autodesk.Revit.DB
{
    public enum ChangePriority
    {
        GridsLevelsReferencePlanes = 0,
        Annotations = 1,
        Views = 2,
        FloorsRoofsStructuralWalls = 3,
        Structure = 4,
        Rebar = 11,
    }
}
