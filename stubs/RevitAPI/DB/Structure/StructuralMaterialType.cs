// Stand-in for Revit's Autodesk.Revit.DB.Structure.StructuralMaterialType: the structural material class of a family or material.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralMaterialType
    {
        Steel,
        Wood
    }
}
