// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.Entity: the values of one schema's fields, stored on an element.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>
    /// Holds field values by name and checks only that the schema has the field.
    /// </summary>
    public class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Entity() { }

        public Entity(Schema schema)
        {
            Schema = schema;
        }

        internal Entity(Entity source)
        {
            Schema = source.Schema;
            foreach (var pair in source._values) _values[pair.Key] = pair.Value;
        }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public void Set<T>(string fieldName, T value)
        {
            CheckField(fieldName);
            _values[fieldName] = value;
        }

        public void Set<T>(Field field, T value) => Set(field.FieldName, value);

        public T Get<T>(string fieldName)
        {
            CheckField(fieldName);
            // A value not of type T gives default(T) here, whereas Revit throws on a mismatched T.
            return _values.TryGetValue(fieldName, out object value) && value is T typed ? typed : default(T);
        }

        public T Get<T>(Field field) => Get<T>(field.FieldName);

        private void CheckField(string fieldName)
        {
            if (Schema == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The entity is not valid.");
            if (Schema.GetField(fieldName) == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The schema has no field " + fieldName + ".", nameof(fieldName));
        }
    }
}
