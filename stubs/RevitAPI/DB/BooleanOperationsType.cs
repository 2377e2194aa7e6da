// Stand-in for Revit's Autodesk.Revit.DB.BooleanOperationsType: the Boolean operation to apply to two solids.
namespace Autodesk.Revit.DB
{
    public enum BooleanOperationsType
    {
        Union = 0,
        Difference = 1,
        Intersect = 2
    }
}
