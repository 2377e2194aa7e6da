// Stand-in for Revit's Autodesk.Revit.DB.Binding: how a parameter definition is bound into a project.
namespace Autodesk.Revit.DB
{
    public abstract class Binding
    {
    }
}
