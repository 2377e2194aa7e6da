// Stand-in for Revit's Autodesk.Revit.DB.HostObject: an element that can host others (walls, floors, roofs).
namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
        internal HostObject() { }
    }
}
