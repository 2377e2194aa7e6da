// Stand-in for Revit's Autodesk.Revit.Creation.Application: the factory of geometry objects and options.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        internal Application() { }

        public Options NewGeometryOptions() => new Options();

        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);

        public TypeBinding NewTypeBinding(CategorySet categorySet) => new TypeBinding(categorySet);
    }
}
