using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using BrinoNo.ElementUtils.ExtensibleStorageUtils;
using BrinoNo.Utilities.SerializationUtils;

namespace BrinoNo.ElementUtils.PersistanceUtils
{
    /// <summary>
    /// Keeps one object of T on an element, serialized as XML in the one string field of a schema.
    /// </summary>
    public class GeneralElementSchema<T> where T : class
    {
        private readonly Guid _schemaGuid;
        private readonly string _schemaName;
        private readonly string _documentation;
        private readonly string _fieldName;

        public GeneralElementSchema(Guid schemaGuid, string schemaName, string documentation, string fieldName)
        {
            _schemaGuid = schemaGuid;
            _schemaName = schemaName;
            _documentation = documentation;
            _fieldName = fieldName;
        }

        public Schema GetOrCreateSchema()
        {
            return SchemaUtils.GetOrCreateSchema(_schemaName, _schemaGuid, _fieldName, _documentation);
        }

        /// <summary>
        /// Null when the element carries no readable object.
        /// </summary>
        public T GetInfo(Element element, Schema schema = null)
        {
            Entity entity = element?.GetEntity(schema ?? GetOrCreateSchema());
            if (entity == null || !entity.IsValid()) return null;
            string xml = entity.Get<string>(_fieldName);
            return string.IsNullOrEmpty(xml) ? null : Serializer.DeserializeXml(xml, typeof(T), true) as T;
        }

        public bool HasInfo(Element element)
        {
            return GetInfo(element) != null;
        }

        /// <summary>
        /// Changes the element, so the document needs an open transaction.
        /// </summary>
        public void SaveInfo(Element element, T info)
        {
            Entity entity = new Entity(GetOrCreateSchema());
            entity.Set(_fieldName, info.SerializeXml());
            element.SetEntity(entity);
        }
    }
}
