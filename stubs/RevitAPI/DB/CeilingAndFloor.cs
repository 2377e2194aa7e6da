// Stand-in for Revit's Autodesk.Revit.DB.CeilingAndFloor: the base of floors and ceilings, slabs whose geometry is given when they are made.
namespace Autodesk.Revit.DB
{
    public class CeilingAndFloor : HostObject
    {
        internal CeilingAndFloor() { }
    }
}
