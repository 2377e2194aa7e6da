// Stand-in for Revit's Autodesk.Revit.DB.MaterialFunctionAssignment: the function of a layer of a compound structure.
namespace Autodesk.Revit.DB
{
    public enum MaterialFunctionAssignment
    {
        None = 0,
        Structure = 1,
        Substrate = 2,
        Insulation = 3,
        Finish1 = 4,
        Finish2 = 5,
        Membrane = 100,
    }
}
