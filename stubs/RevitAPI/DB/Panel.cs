// Stand-in for Revit's Autodesk.Revit.DB.Panel: a curtain panel, a family instance set in a curtain wall.
namespace Autodesk.Revit.DB
{
    public class Panel : FamilyInstance
    {
        internal Panel() { }
    }
}
