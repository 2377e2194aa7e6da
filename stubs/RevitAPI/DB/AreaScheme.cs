// Stand-in for Revit's Autodesk.Revit.DB.AreaScheme: a scheme of area plans, gross building or rentable.
namespace Autodesk.Revit.DB
{
    public class AreaScheme : Element
    {
        internal AreaScheme() { }

        public bool IsGrossBuildingArea { get; internal set; }
    }
}
