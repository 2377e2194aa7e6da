/*
 * Builds Revit extensible-storage schemas with public read and write access, the name given to the
 * constructor, and a single map field keyed by Guid; the non-generic Create and the interface's
 * Construct both give string values.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using BrinoNo.Repository.Data.Factory.Interfaces;
using System;

namespace BrinoNo.Revit.FramingDimensioning.Common.Factories
{
    public class SchemaFactory : IFactory<Schema, Guid>
    {
        private string _name;

        public SchemaFactory(string name)
        {
            _name = name;
        }

        public Schema Create(Guid id)
        {
            return Create<string>(id);
        }

        Schema IFactory<Schema, Guid>.Construct(Guid id) => Create(id);

        public Schema Create<T>(Guid id)
        {
            SchemaBuilder b = new SchemaBuilder(id);

            b.SetReadAccessLevel(AccessLevel.Public);
            b.SetWriteAccessLevel(AccessLevel.Public);
            b.SetSchemaName(_name);
            // The map field is called "name" and holds values of type T.
            b.AddMapField("name", typeof(Guid), typeof(T));

            return b.Finish();
        }
    }
}
