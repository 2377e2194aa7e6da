// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.FieldBuilder: options of a field being defined.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class FieldBuilder
    {
        internal FieldBuilder() { }

        public FieldBuilder SetDocumentation(string documentation) => this;
    }
}
