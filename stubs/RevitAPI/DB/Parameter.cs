// Stand-in for Revit's Autodesk.Revit.DB.Parameter: one value of an element, stored by its StorageType; changes need an open transaction.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        private readonly ElementId _id;
        private readonly Guid? _guid;
        private object _value;
        private bool _hasValue;

        internal Parameter(Element element, Definition definition, StorageType storageType, bool isReadOnly = false, ElementId id = null)
        {
            Element = element;
            Definition = definition;
            StorageType = storageType;
            IsReadOnly = isReadOnly;
            if (definition is ExternalDefinition external) _guid = external.GUID;
            _id = id ?? (definition as InternalDefinition)?.Id ?? ElementId.InvalidElementId;
        }

        public Element Element { get; }

        public Definition Definition { get; }

        public StorageType StorageType { get; }

        public bool IsReadOnly { get; internal set; }

        public bool UserModifiable { get; internal set; } = true;

        public bool IsShared => _guid.HasValue;

        public Guid GUID
        {
            get
            {
                if (!_guid.HasValue) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter is not a shared parameter.");
                return _guid.Value;
            }
        }

        public ElementId Id => _id;

        public bool HasValue => _hasValue;

        public string AsString() => StorageType == StorageType.String && _hasValue ? (string)_value : null;

        public double AsDouble() => StorageType == StorageType.Double && _hasValue ? (double)_value : 0d;

        public int AsInteger() => StorageType == StorageType.Integer && _hasValue ? (int)_value : 0;

        public ElementId AsElementId() => StorageType == StorageType.ElementId && _hasValue ? (ElementId)_value : ElementId.InvalidElementId;

        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.String:
                    return AsString();
                case StorageType.Integer:
                    if (IsYesNo()) return AsInteger() != 0 ? "Yes" : "No";
                    return AsInteger().ToString(CultureInfo.CurrentCulture);
                case StorageType.Double:
                    // Gives the bare number in internal units, rounded to nine places and written
                    // in the current culture, while Revit formats the value in the document's
                    // display units.
                    return Math.Round(AsDouble(), 9).ToString(CultureInfo.CurrentCulture);
                case StorageType.ElementId:
                    ElementId id = AsElementId();
                    if (id == ElementId.InvalidElementId) return string.Empty;
                    Element referenced = Element?.Document?.GetElement(id);
                    return referenced != null ? referenced.Name : id.ToString();
                default:
                    return null;
            }
        }

        public bool Set(double value)
        {
            if (StorageType != StorageType.Double) return false;
            return SetValue(value);
        }

        public bool Set(int value)
        {
            if (StorageType != StorageType.Integer) return false;
            return SetValue(value);
        }

        public bool Set(string value)
        {
            if (StorageType != StorageType.String) return false;
            return SetValue(value);
        }

        public bool Set(ElementId value)
        {
            if (StorageType != StorageType.ElementId) return false;
            return SetValue(value ?? ElementId.InvalidElementId);
        }

        internal void InitValue(object value)
        {
            _value = value;
            _hasValue = value != null;
        }

        internal object RawValue => _value;

        private bool IsYesNo()
        {
            string dataType = Definition?.GetDataType()?.TypeId;
            return dataType != null && dataType.StartsWith("autodesk.spec:spec.bool", StringComparison.Ordinal);
        }

        private bool SetValue(object value)
        {
            // An element outside any document changes its value without a transaction check here,
            // unlike Revit, where setting a parameter needs an open transaction.
            Document document = Element?.Document;
            document?.CheckModifiable();
            if (IsReadOnly) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter is read-only.");
            Element?.CheckParameterValue(this, value);
            object oldValue = _value;
            bool oldHasValue = _hasValue;
            _value = value;
            _hasValue = true;
            document?.RecordUndo(() => { _value = oldValue; _hasValue = oldHasValue; }, Element);
            return true;
        }
    }
}
