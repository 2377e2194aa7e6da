// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.Schema: a registered layout of data that elements can carry, looked up by its GUID.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>
    /// Every registered schema sits in one static map for the whole process, so Lookup finds it by
    /// GUID from any document.
    /// </summary>
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> Registered = new Dictionary<Guid, Schema>();

        internal Schema(Guid guid, string schemaName)
        {
            GUID = guid;
            SchemaName = schemaName;
        }

        public Guid GUID { get; }

        public string SchemaName { get; }

        public AccessLevel ReadAccessLevel { get; internal set; }

        public AccessLevel WriteAccessLevel { get; internal set; }

        private readonly List<Field> _fields = new List<Field>();

        public Field GetField(string fieldName) => _fields.Find(f => f.FieldName == fieldName);

        public IList<Field> ListFields() => new List<Field>(_fields);

        internal void AddFieldInternal(string fieldName, Type keyType, Type valueType) => _fields.Add(new Field(this, fieldName, valueType) { KeyType = keyType });

        public static Schema Lookup(Guid guid) => Registered.TryGetValue(guid, out Schema schema) ? schema : null;

        internal static Schema Register(Schema schema)
        {
            Registered[schema.GUID] = schema;
            return schema;
        }
    }
}
