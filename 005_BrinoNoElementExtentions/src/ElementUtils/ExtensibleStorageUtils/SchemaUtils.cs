using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace BrinoNo.ElementUtils.ExtensibleStorageUtils
{
    /// <summary>
    /// Looks up extensible storage schemas and makes one-field string schemas.
    /// </summary>
    public static class SchemaUtils
    {
        public static Schema GetSchema(Guid guid)
        {
            return Schema.Lookup(guid);
        }

        /// <summary>
        /// The registered schema of the GUID, or a new one holding one string field.
        /// </summary>
        public static Schema GetOrCreateSchema(string schemaName, Guid guid, string fieldName, string documentation)
        {
            Schema schema = Schema.Lookup(guid);
            if (schema != null) return schema;
            SchemaBuilder builder = new SchemaBuilder(guid);
            builder.SetSchemaName(schemaName);
            builder.SetDocumentation(documentation);
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.AddSimpleField(fieldName, typeof(string));
            return builder.Finish();
        }
    }
}
