// Stand-in for Revit's Autodesk.Revit.DB.Structure.MultiplanarOption: which bars of a multiplanar rebar to return.
namespace Autodesk.Revit.DB.Structure
{
    public enum MultiplanarOption
    {
        IncludeOnlyPlanarCurves = 0,
    }
}
