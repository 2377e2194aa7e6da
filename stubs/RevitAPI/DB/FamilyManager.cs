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

        private readonly List<FamilyType> _types = new List<FamilyType>();
        private FamilyType _currentType;

        internal Document Document => _document;

        public FamilyType CurrentType
        {
            get => _currentType;
            set
            {
                if (value == null || !_types.Contains(value))
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The type is not a type of this family.", nameof(value));
                _currentType = value;
            }
        }

        public FamilyType NewType(string typeName)
        {
            _document.CheckModifiable();
            if (string.IsNullOrEmpty(typeName) || _types.Any(t => t.Name == typeName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The type name is empty or already in use.", nameof(typeName));
            var type = new FamilyType(this, typeName);
            if (_currentType != null)
                foreach (FamilyParameter parameter in _parameters)
                {
                    object value = _currentType.GetValueInternal(parameter);
                    if (value != null) type.SetValueInternal(parameter, value);
                }
            FamilyType previous = _currentType;
            _types.Add(type);
            _currentType = type;
            _document.RecordUndo(() => { _types.Remove(type); _currentType = previous; });
            return type;
        }

        public FamilyParameter AddParameter(string parameterName, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance)
        {
            _document.CheckModifiable();
            if (string.IsNullOrWhiteSpace(parameterName) || get_Parameter(parameterName) != null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The parameter name is empty or already in use.", nameof(parameterName));
            // Every spec other than text, yes/no and integer is stored as a double in this stub;
            // in Revit, specs such as URL store strings and material specs store element ids.
            StorageType storage = specTypeId == SpecTypeId.String.Text ? StorageType.String
                : specTypeId == SpecTypeId.Boolean.YesNo || specTypeId == SpecTypeId.Int.Integer ? StorageType.Integer
                : StorageType.Double;
            var definition = new InternalDefinition(parameterName, BuiltInParameter.INVALID, new ElementId(100000 + _parameters.Count), specTypeId, groupTypeId);
            return AddParameterInternal(new FamilyParameter(definition, storage, isInstance, definition.Id));
        }

        public void Set(FamilyParameter familyParameter, double value) => SetValue(familyParameter, StorageType.Double, value);

        public void Set(FamilyParameter familyParameter, string value) => SetValue(familyParameter, StorageType.String, value ?? string.Empty);

        public void SetFormula(FamilyParameter familyParameter, string formula)
        {
            _document.CheckModifiable();
            CheckOwn(familyParameter);
            string old = familyParameter.Formula;
            if (!string.IsNullOrEmpty(formula))
            {
                if (familyParameter.StorageType == StorageType.String || familyParameter.StorageType == StorageType.ElementId)
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("This parameter cannot be determined by a formula.");
                if (FamilyFormula.Validate(this, formula).Contains(familyParameter))
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("Circular chain of references among formulas.");
                familyParameter.Formula = formula;
                try
                {
                    foreach (FamilyType type in _types) FamilyFormula.Evaluate(this, type, familyParameter);
                }
                catch
                {
                    familyParameter.Formula = old;
                    throw;
                }
            }
            else familyParameter.Formula = null;
            _document.RecordUndo(() => familyParameter.Formula = old);
        }

        private void SetValue(FamilyParameter familyParameter, StorageType storageType, object value)
        {
            _document.CheckModifiable();
            CheckOwn(familyParameter);
            if (_currentType == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("There is no current type.");
            if (familyParameter.IsDeterminedByFormula || familyParameter.IsReadOnly)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter is determined by a formula or read-only.");
            if (familyParameter.StorageType != storageType && !(storageType == StorageType.Integer && familyParameter.StorageType == StorageType.Double))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The value does not match the parameter's storage type.", nameof(familyParameter));
            _currentType.SetValueInternal(familyParameter, familyParameter.StorageType == StorageType.Double ? System.Convert.ToDouble(value) : value);
        }

        private void CheckOwn(FamilyParameter familyParameter)
        {
            if (familyParameter == null) throw new System.ArgumentNullException(nameof(familyParameter));
            if (!_parameters.Contains(familyParameter))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The parameter is not a parameter of this family.", nameof(familyParameter));
        }

        internal FamilyParameter AddParameterInternal(FamilyParameter parameter)
        {
            _parameters.Add(parameter);
            _document.RecordUndo(() => _parameters.Remove(parameter));
            return parameter;
        }
    }
}
