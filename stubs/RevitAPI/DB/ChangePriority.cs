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
        DoorsOpeningsWindows = 5,
        InteriorWalls = 6,
        MEPAccessoriesFittingsSegmentsWires = 7,
        MEPCalculations = 8,
        MEPFixtures = 9,
        MEPSystems = 10,
        Rebar = 11,
        RoomsSpacesZones = 12
    }
}
