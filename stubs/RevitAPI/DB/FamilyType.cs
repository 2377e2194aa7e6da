// Stand-in for Revit's Autodesk.Revit.DB.FamilyType: one type of a family document, holding a value per family parameter.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyType
    {
        private readonly FamilyManager _manager;
        private readonly Dictionary<FamilyParameter, object> _values = new Dictionary<FamilyParameter, object>();

        internal FamilyType(FamilyManager manager, string name)
        {
            _manager = manager;
            Name = name;
        }

        public string Name { get; internal set; }

        public bool HasValue(FamilyParameter familyParameter) =>
            familyParameter != null && (familyParameter.IsDeterminedByFormula || _values.ContainsKey(familyParameter));

        public double? AsDouble(FamilyParameter familyParameter)
        {
            if (familyParameter == null) throw new System.ArgumentNullException(nameof(familyParameter));
            if (familyParameter.StorageType != StorageType.Double) return null;
            if (familyParameter.IsDeterminedByFormula) return FamilyFormula.Evaluate(_manager, this, familyParameter);
            return _values.TryGetValue(familyParameter, out object value) ? (double?)(double)value : null;
        }

        public int? AsInteger(FamilyParameter familyParameter)
        {
            if (familyParameter == null) throw new System.ArgumentNullException(nameof(familyParameter));
            if (familyParameter.StorageType != StorageType.Integer) return null;
            if (familyParameter.IsDeterminedByFormula) return (int)System.Math.Round(FamilyFormula.Evaluate(_manager, this, familyParameter));
            return _values.TryGetValue(familyParameter, out object value) ? (int?)(int)value : null;
        }

        public string AsString(FamilyParameter familyParameter)
        {
            if (familyParameter == null) throw new System.ArgumentNullException(nameof(familyParameter));
            if (familyParameter.StorageType != StorageType.String) return null;
            return _values.TryGetValue(familyParameter, out object value) ? (string)value : null;
        }

        internal object GetValueInternal(FamilyParameter familyParameter) =>
            _values.TryGetValue(familyParameter, out object value) ? value : null;

        internal void SetValueInternal(FamilyParameter familyParameter, object value)
        {
            bool had = _values.TryGetValue(familyParameter, out object old);
            _values[familyParameter] = value;
            _manager.Document.RecordUndo(() => { if (had) _values[familyParameter] = old; else _values.Remove(familyParameter); });
        }
    }
}
