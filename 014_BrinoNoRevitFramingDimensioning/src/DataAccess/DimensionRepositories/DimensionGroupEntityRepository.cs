/*
 * Keeps dimension groups in extensible storage on one element, as a map from each group's key to
 * the group serialized as XML. Every operation reads the whole map from the element into a copy,
 * and Save and Delete then write a new entity holding the whole changed map. The element and the
 * schema are fetched from their providers on each call.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Utilities.SerializationUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>
    /// The dimension groups kept on an element (a view), by key, as XML in the schema's map field.
    /// </summary>
    public class DimensionGroupEntityRepository
    {
        private const string FieldName = "name";
        private readonly IProvider<Element> _elementProvider;
        private readonly IProvider<Schema> _schemaProvider;
        /// <summary>
        /// Gives a group's map key. Get, Save and Delete all use it, so it must give the same Guid
        /// for the same group.
        /// </summary>
        private readonly Func<DimensionGroupEntity, Guid> _key;

        public DimensionGroupEntityRepository(IProvider<Element> elementProvider, IProvider<Schema> schemaProvider, Func<DimensionGroupEntity, Guid> key)
        {
            _elementProvider = elementProvider;
            _schemaProvider = schemaProvider;
            _key = key;
        }

        public Element Element => _elementProvider.Provide();

        public List<DimensionGroupEntity> GetAll()
        {
            // Stored entries that deserialize to null are left out of the result.
            return Read().Values.Select(x => (DimensionGroupEntity)Serializer.DeserializeXml(x, typeof(DimensionGroupEntity), true))
                .Where(x => x != null).ToList();
        }

        public DimensionGroupEntity Get(Guid id)
        {
            // Searches all stored groups in turn, and gives null when no group has the key.
            return GetAll().FirstOrDefault(x => _key(x) == id);
        }

        /// <summary>
        /// Keeps the group in place of the one with its key; needs an open transaction.
        /// </summary>
        public void Save(DimensionGroupEntity group)
        {
            var groups = Read();
            // Indexer assignment adds a new key or replaces the entry already under it, so saving
            // the same group twice leaves one entry.
            groups[_key(group)] = group.SerializeXml();
            Write(groups);
        }

        public void Delete(DimensionGroupEntity group)
        {
            var groups = Read();
            // Writes only when the key was present, so deleting a group that was never stored
            // leaves the element unchanged.
            if (groups.Remove(_key(group)))
            {
                Write(groups);
            }
        }

        private IDictionary<Guid, string> Read()
        {
            var entity = Element.GetEntity(_schemaProvider.Provide());
            // An element with no valid entity for the schema reads as an empty map.
            var stored = entity.IsValid() ? entity.Get<IDictionary<Guid, string>>(FieldName) : null;
            // The stored map is copied, so changes stay local until Write is called.
            return stored == null ? new Dictionary<Guid, string>() : new Dictionary<Guid, string>(stored);
        }

        private void Write(IDictionary<Guid, string> groups)
        {
            // A fresh entity replaces the element's earlier one and holds only the map passed in.
            var entity = new Entity(_schemaProvider.Provide());
            entity.Set(FieldName, groups);
            Element.SetEntity(entity);
        }
    }
}
