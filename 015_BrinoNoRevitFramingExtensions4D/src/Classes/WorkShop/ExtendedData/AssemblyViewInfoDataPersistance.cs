/*
 * Finds or creates the extensible storage schema, known by a fixed GUID, that keeps a
 * string-to-string map on a view. GetSchema only looks the schema up and gives null when it is
 * absent; GetOrCreateSchema builds it, with public read and write access, when the lookup finds
 * nothing.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData
{
    /// <summary>
    /// The schema that keeps, on a view, the settings it was made with.
    /// </summary>
    public static class AssemblyViewInfoDataPersistance
    {
        /// <summary>
        /// Serves both as the schema name and as the name of its one map field.
        /// </summary>
        public const string FieldName = "AssemblyViewInfo";

        private static readonly Guid SchemaGuid = new Guid("5B0C2B7E-6E55-4D59-9F0B-2C7A4E1D9A31");

        public static Schema GetSchema()
        {
            return Schema.Lookup(SchemaGuid);
        }

        public static Schema GetOrCreateSchema()
        {
            var schema = GetSchema();
            // The definition is built only when no schema with this GUID is known yet.
            if (schema != null)
            {
                return schema;
            }
            var builder = new SchemaBuilder(SchemaGuid).SetSchemaName(FieldName)
                .SetReadAccessLevel(AccessLevel.Public).SetWriteAccessLevel(AccessLevel.Public);
            builder.AddMapField(FieldName, typeof(string), typeof(string));
            return builder.Finish();
        }
    }
}
