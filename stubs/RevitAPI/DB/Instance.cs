// Stand-in for Revit's Autodesk.Revit.DB.Instance: the base of elements placed from a type.
namespace Autodesk.Revit.DB
{
    public class Instance : Element
    {
        internal Instance() { }
    }
}
