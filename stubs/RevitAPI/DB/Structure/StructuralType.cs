// Stand-in for Revit's Autodesk.Revit.DB.Structure.StructuralType: the structural role a family instance is placed with.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        NonStructural = 0,
        Beam = 1,
        Brace = 2,
        Column = 3,
    }
}
