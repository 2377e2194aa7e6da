using Autodesk.Revit.DB.ExtensibleStorage;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.FramingDimensioning.Common.Factories;
using System;

namespace BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>
    /// The schema that keeps dimension groups on a view, made by the factory the first time.
    /// </summary>
    public class DimensionSchemaProvider : IProvider<Schema>
    {
        private static readonly Guid SchemaGuid = new Guid("0E6B2A34-2D59-4B8E-A7C1-93F0D5E8B612");
        private readonly SchemaFactory _schemaFactory;

        public DimensionSchemaProvider(SchemaFactory schemaFactory)
        {
            _schemaFactory = schemaFactory;
        }

        public Schema Provide()
        {
            return Schema.Lookup(SchemaGuid) ?? _schemaFactory.Create(SchemaGuid);
        }
    }
}
