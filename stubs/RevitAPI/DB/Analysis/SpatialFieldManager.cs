// Stand-in for Revit's Autodesk.Revit.DB.Analysis namespace: the parts import it and call none of its members.
namespace Autodesk.Revit.DB.Analysis
{
    public class SpatialFieldManager : Element
    {
        internal SpatialFieldManager() { }
    }
}
