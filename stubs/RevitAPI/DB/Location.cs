// Stand-in for Revit's Autodesk.Revit.DB.Location: where an element is placed (a curve or a point).
namespace Autodesk.Revit.DB
{
    public class Location
    {
        internal Location() { }

        internal Element Owner { get; set; }
    }
}
