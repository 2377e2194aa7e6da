// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder: defines a schema's name, access and fields, then registers it.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class SchemaBuilder
    {
        private readonly Guid _guid;
        private readonly List<Tuple<string, Type, Type>> _fields = new List<Tuple<string, Type, Type>>();
        private string _name;
        private AccessLevel _readAccess = AccessLevel.Public;
        private AccessLevel _writeAccess = AccessLevel.Public;

        public SchemaBuilder(Guid guid)
        {
            _guid = guid;
        }

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            _name = schemaName;
            return this;
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel accessLevel)
        {
            _readAccess = accessLevel;
            return this;
        }

        public SchemaBuilder SetWriteAccessLevel(AccessLevel accessLevel)
        {
            _writeAccess = accessLevel;
            return this;
        }

        public SchemaBuilder SetDocumentation(string documentation) => this;

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) => AddMapField(fieldName, null, fieldType);

        /// <summary>
        /// Adds a field that maps keys of one type to values of another (a null key type makes a simple field).
        /// </summary>
        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType)
        {
            if (_fields.Exists(f => f.Item1 == fieldName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The field name is already in use.", nameof(fieldName));
            _fields.Add(Tuple.Create(fieldName, keyType, valueType));
            return new FieldBuilder();
        }

        /// <summary>
        /// Registers the schema; a schema already registered under the GUID is returned as it is.
        /// </summary>
        public Schema Finish()
        {
            Schema existing = Schema.Lookup(_guid);
            if (existing != null) return existing;
            var schema = new Schema(_guid, _name ?? _guid.ToString()) { ReadAccessLevel = _readAccess, WriteAccessLevel = _writeAccess };
            foreach (var field in _fields) schema.AddFieldInternal(field.Item1, field.Item2, field.Item3);
            return Schema.Register(schema);
        }
    }
}
