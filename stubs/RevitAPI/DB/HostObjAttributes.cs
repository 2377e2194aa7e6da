// Stand-in for Revit's Autodesk.Revit.DB.HostObjAttributes: the type of a host object (wall type, floor type...).
namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
        internal HostObjAttributes() { }
    }
}
