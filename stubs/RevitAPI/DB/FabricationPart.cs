// Stand-in for Revit's Autodesk.Revit.DB.FabricationPart: a fabrication duct, pipe or hanger part.
namespace Autodesk.Revit.DB
{
    public class FabricationPart : Element
    {
        internal FabricationPart() { }
    }
}
