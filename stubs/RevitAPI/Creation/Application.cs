// Stand-in for Revit's Autodesk.Revit.Creation.Application: the factory of geometry objects and options.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        internal Application() { }

        public Options NewGeometryOptions() => new Options();
    }
}
