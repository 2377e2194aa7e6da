/*
 * Handles Revit extensible storage for one-by-one marking. One provider lazily builds a single
 * element schema for per-element number records. A second class keeps per-configuration
 * last-number records as XML strings on standalone DataStorage elements. Saving first deletes each
 * DataStorage holding a record with the same configuration GUID, and reading deserializes all
 * stored entities and picks one by configuration. Save and DeleteAllFrom create and delete
 * elements, so they need an open Revit transaction.
 */
using System;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementUtils.PersistanceUtils;
using BrinoNo.ElementUtils.ExtensibleStorageUtils;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections.Generic;
using BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
using BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using Autodesk.Revit.DB;
using BrinoNo.Utilities;
using BrinoNo.Utilities.SerializationUtils;
using BrinoNo.ElementUtils;
using BrinoNo.ElementUtils.StorageUtils;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas
{
    public class SMOneByOneElementNumberSchemaProvider : IProvider<GeneralElementSchema<SMOneByOneElementNumber>>
    {
        /// <summary>
        /// Built on the first Provide call; later calls return the same instance.
        /// </summary>
        private GeneralElementSchema<SMOneByOneElementNumber> _schemaInstance;
        public GeneralElementSchema<SMOneByOneElementNumber> Provide()
        {
            if (_schemaInstance == null)
            {
                _schemaInstance = new GeneralElementSchema<SMOneByOneElementNumber>(new Guid("5983CF64-B41B-45C8-B295-4052D54E420F"), "EvbeVik_SMOneByOneElementNumberSchema",
                    "Schema for Sort Mark one by one marking", "SMOneByOneElementNumberInfo");
            }

            return _schemaInstance;
        }
    }

    public class SMOneByOneLastConfigNumberSchema
    {
        public Guid SchemaGuid { get; set; }
        public string SchemaName { get; set; }
        public string Documentation { get; set; }
        public string FieldName { get; set; }

        public Schema GetOrCreateSchema()
        {
            return SchemaUtils.GetOrCreateSchema(SchemaName, SchemaGuid, FieldName, Documentation);
        }

        public void Save(Document doc, SMOneByOneLastConfigNumber info)
        {
            // Removing earlier records for this configuration first keeps at most one record per
            // configuration, so the Find in GetSMOneByOneLastConfigByConfig has a single match.
            DeleteAllFrom(doc, info.ConfigurationGUID);
            DataStorage ds = DataStorage.Create(doc);
            Entity ent = new Entity(GetOrCreateSchema());
            // The whole record, including the LastNumbers dictionary, goes into the one string
            // field as XML.
            ent.Set(FieldName, info.SerializeXml());
            ds.SetEntity(ent);
        }

        public void DeleteAllFrom(Document doc, string configurationGuid)
        {
            try
            {
                var schema = GetOrCreateSchema();

                // collect all:
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                FilteredElementCollector fElements = collector.OfClass(typeof(DataStorage));
                List<string> ids = new List<string>();
                foreach (DataStorage ds in fElements)
                {
                    try
                    {
                        var e = ds.GetEntity(schema);
                        if (e == null || (e != null && !e.IsValid()))
                        {
                            continue;
                        }

                        // A storage whose XML cannot be read is skipped by the inner catch, and
                        // the scan continues.
                        var data = Serializer.DeserializeXml(e.Get<string>(FieldName).ToString(), typeof(SMOneByOneLastConfigNumber), true) as SMOneByOneLastConfigNumber;
                        if (data != null && data.ConfigurationGUID == configurationGuid)
                        {
                            ids.Add(ds.UniqueId);
                        }
                    }
                    catch
                    {
                    }
                }
                // Deletion runs only after the loop, so no elements are removed from the document
                // while the collector is still being enumerated.
                if (!CollectionUtils.IsNullOrEmptyIList(ids))
                {
                    DocumentUtils.DeleteElements(doc, ids);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns an empty list, not null, when nothing is stored or reading fails. An exception
        /// on any entity ends the loop and returns the records read before it.
        /// </summary>
        public List<SMOneByOneLastConfigNumber> GetAll(Document doc)
        {
            List<SMOneByOneLastConfigNumber> result = new List<SMOneByOneLastConfigNumber>();

            try
            {
                var entities = DataStorageUtils.GetSchemaEntities(doc, GetOrCreateSchema());
                if (!CollectionUtils.IsNullOrEmptyIList(entities))
                {
                    foreach (var entity in entities)
                    {
                        if (entity == null || (entity != null && !entity.IsValid()))
                        {
                            continue;
                        }
                        var data = Serializer.DeserializeXml(entity.Get<string>(FieldName).ToString(), typeof(SMOneByOneLastConfigNumber), true) as SMOneByOneLastConfigNumber;
                        if (data != null)
                        {
                            result.Add(data);
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns the stored record for config.ConfigurationGUID. If there is none and initIfNull
        /// is true, it returns a new unsaved record with that GUID, a fresh LastConfigNumberGUID
        /// and empty LastNumbers; otherwise it returns null.
        /// </summary>
        public static SMOneByOneLastConfigNumber GetSMOneByOneLastConfigByConfig(Document doc, SMConfig config, bool initIfNull = true)
        {
            SMOneByOneLastConfigNumber result = null;
            var items = CreateSMOneByOneLastConfigNumberSchema().GetAll(doc);
            if (!CollectionUtils.IsNullOrEmptyIList(items))
            {
                result = items.Find(x => x.ConfigurationGUID == config.ConfigurationGUID);
            }

            if (result == null && initIfNull)
            {
                result = new SMOneByOneLastConfigNumber { ConfigurationGUID = config.ConfigurationGUID };
            }

            return result;
        }
        /// <summary>
        /// Reading and saving must both build the schema from these same GUID, name and field
        /// values, or stored records are not found.
        /// </summary>
        public static SMOneByOneLastConfigNumberSchema CreateSMOneByOneLastConfigNumberSchema()
        {
            return new SMOneByOneLastConfigNumberSchema
            {
                SchemaGuid = new Guid("14F0F96C-CF40-4E93-AE97-09614487EB5F"),
                SchemaName = "EvbeVik_SMOneByOneConfigNumberSchema",
                Documentation = "Schema for Sort Mark one by one marking",
                FieldName = "SMOneByOneConfigNumberInfo"
            };
        }
    }
}
