// Stand-in for Revit's Autodesk.Revit.DB.Structure.StructuralWallUsage: the structural role of a wall.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralWallUsage
    {
        NonBearing = 0,
        Bearing = 1,
        Shear = 2,
        Combined = 3
    }
}
