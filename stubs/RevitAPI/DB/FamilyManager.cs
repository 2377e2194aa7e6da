// Stand-in for Revit's Autodesk.Revit.DB.FamilyManager: the parameters of a family document.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FamilyManager
    {
        private readonly Document _document;
        private readonly List<FamilyParameter> _parameters = new List<FamilyParameter>();

        internal FamilyManager(Document document) { _document = document; }

        public FamilyParameterSet Parameters => new FamilyParameterSet(_parameters);

        public IList<FamilyParameter> GetParameters() => _parameters.ToList();

        public FamilyParameter get_Parameter(string name) => _parameters.FirstOrDefault(p => p.Definition.Name == name);

        public FamilyParameter get_Parameter(BuiltInParameter parameterId) =>
            _parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);

        internal FamilyParameter AddParameterInternal(FamilyParameter parameter)
        {
            _parameters.Add(parameter);
            _document.RecordUndo(() => _parameters.Remove(parameter));
            return parameter;
        }
    }
}
