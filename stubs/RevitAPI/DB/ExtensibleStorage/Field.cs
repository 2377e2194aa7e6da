// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.Field: one named, typed field of a schema.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field
    {
        internal Field(Schema schema, string fieldName, Type valueType)
        {
            Schema = schema;
            FieldName = fieldName;
            ValueType = valueType;
        }

        public string FieldName { get; }

        public Type ValueType { get; }

        public Type KeyType { get; internal set; }

        public Schema Schema { get; }
    }
}
