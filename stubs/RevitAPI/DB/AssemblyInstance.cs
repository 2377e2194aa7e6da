// Stand-in for Revit's Autodesk.Revit.DB.AssemblyInstance: an assembly of elements, with the views and sheets made for it.
namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        internal AssemblyInstance() { SetCategoryInternal(BuiltInCategory.OST_Assemblies); }
    }
}
