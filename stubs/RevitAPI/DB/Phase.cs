// Stand-in for Revit's Autodesk.Revit.DB.Phase: a construction phase of the project.
namespace Autodesk.Revit.DB
{
    public class Phase : Element
    {
        internal Phase() { }
    }
}
