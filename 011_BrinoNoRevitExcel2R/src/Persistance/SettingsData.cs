/*
 * Keeps a drawn table's settings on its view as one XML string in a Revit extensible storage
 * entity, and reads them back. InitPersistanceForElement fills a SettingsData, serializes it with
 * XmlSerializer and sets an entity of the schema from GetSchema on the view.
 * GetExcel2RevitInfoFromElement looks up the same schema, reads the string field and deserializes
 * it. Both sides depend on SchemaGuid, SchemaName and DataField staying the same, or settings
 * stored earlier are no longer found.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using BrinoNo.ElementUtils.StorageClasses;
using BrinoNo.Revit.Excel2R.DTOs;
using BrinoNo.Revit.Excel2R.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BrinoNo.Revit.Excel2R.Persistance
{
    /// <summary>
    /// What a drawn table remembers on its view: the Excel source, when it was drawn, the font and
    /// line styles used and the elements drawn. Stored as XML in one field of an extensible
    /// storage entity, so Update can read it back and redraw the table.
    /// </summary>
    public class SettingsData
    {
        /// <summary>
        /// The schema is found again by this GUID in every session, so entities written under it
        /// are read only through a schema with the same GUID.
        /// </summary>
        public static readonly Guid SchemaGuid = new Guid("8A3E5C21-7F4B-4D7E-9C2A-1B6E0F3D5A94");
        private const string SchemaName = "Excel2RTableSettings";
        /// <summary>
        /// The one string field that holds the whole serialized object, so adding a property
        /// changes the XML but not the schema.
        /// </summary>
        private const string DataField = "Data";

        public string Name { get; set; }
        public string ViewName { get; set; }
        public int ViewId { get; set; }
        public string ExcelFileName { get; set; }
        public string ExcelSheet { get; set; }

        /// <summary>
        /// Kept as ticks so the file time read back equals the file time stored, to the tick.
        /// </summary>
        public long DateModifiedTicks { get; set; }
        /// <summary>
        /// Written to the XML as plain longs, while the DateTime wrappers below are left out.
        /// </summary>
        public long DateInsertedTicks { get; set; }

        /// <summary>
        /// XmlIgnore keeps the DateTime form out of the XML, so each date is written once, as
        /// ticks.
        /// </summary>
        [XmlIgnore]
        public DateTime DateModified
        {
            // Always comes back with Local kind and the stored ticks unchanged, e.g. a UTC value
            // with ticks T reads back as Local with ticks T and no conversion.
            get => new DateTime(DateModifiedTicks, DateTimeKind.Local);
            set => DateModifiedTicks = value.Ticks;
        }

        [XmlIgnore]
        public DateTime DateInserted
        {
            get => new DateTime(DateInsertedTicks, DateTimeKind.Local);
            set => DateInsertedTicks = value.Ticks;
        }

        public string FontName { get; set; }
        public FontSource FontSource { get; set; }
        /// <summary>
        /// These start empty, so an object built without mappings can be enumerated at once.
        /// </summary>
        public List<CustomDictionary> FontsMapping { get; set; } = new List<CustomDictionary>();
        public List<CustomDictionary> LinesMapping { get; set; } = new List<CustomDictionary>();
        public bool ImportCellFillColoursFromExcel { get; set; }
        public List<ElementIdAndGuid> ViewTableElements { get; set; } = new List<ElementIdAndGuid>();

        /// <summary>
        /// Stores the table's settings on the view, replacing any stored before. Needs an open
        /// transaction.
        /// </summary>
        public static SettingsData InitPersistanceForElement(View v, string name, string viewName, int viewId, string excelFileName,
            string excelSheet, DateTime dateModified, DateTime dateInserted, string fontName, FontSource fontSource,
            List<CustomDictionary> fontsMapping, List<CustomDictionary> linesMapping, bool importCellFillColoursFromExcel,
            List<ElementIdAndGuid> viewTableElements)
        {
            // Null lists become empty ones, so neither the XML nor the returned object holds a
            // null mapping.
            var data = new SettingsData
            {
                Name = name,
                ViewName = viewName,
                ViewId = viewId,
                ExcelFileName = excelFileName,
                ExcelSheet = excelSheet,
                DateModified = dateModified,
                DateInserted = dateInserted,
                FontName = fontName,
                FontSource = fontSource,
                FontsMapping = fontsMapping ?? new List<CustomDictionary>(),
                LinesMapping = linesMapping ?? new List<CustomDictionary>(),
                ImportCellFillColoursFromExcel = importCellFillColoursFromExcel,
                ViewTableElements = viewTableElements ?? new List<ElementIdAndGuid>()
            };

            // Setting a new entity replaces any entity of the same schema on the view, so a view
            // keeps one table's settings at a time.
            var entity = new Entity(GetSchema());
            entity.Set(DataField, Serialize(data));
            // Revit accepts SetEntity only inside an open transaction, so the caller must have one
            // running.
            v.SetEntity(entity);
            return data;
        }

        /// <summary>
        /// The settings stored on the element, or null when it holds no Excel table.
        /// </summary>
        public static SettingsData GetExcel2RevitInfoFromElement(Element element)
        {
            // Any failure, from the schema lookup to malformed XML, returns null, the same result
            // as an element without a table.
            try
            {
                if (element == null)
                {
                    return null;
                }
                // GetSchema may register the schema here; a view that never had settings stored
                // returns an invalid entity, and the result is null.
                var entity = element.GetEntity(GetSchema());
                if (entity == null || !entity.IsValid())
                {
                    return null;
                }
                var xml = entity.Get<string>(DataField);
                // A blank field is also treated as no table.
                return string.IsNullOrWhiteSpace(xml) ? null : Deserialize(xml);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reuses the schema already registered for SchemaGuid in this session, or builds one with
        /// a single string field named DataField.
        /// </summary>
        private static Schema GetSchema()
        {
            var schema = Schema.Lookup(SchemaGuid);
            if (schema != null)
            {
                return schema;
            }
            var builder = new SchemaBuilder(SchemaGuid);
            builder.SetSchemaName(SchemaName);
            // Public access on both sides means no vendor check is made when reading or writing
            // the field.
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.AddSimpleField(DataField, typeof(string));
            return builder.Finish();
        }

        private static string Serialize(SettingsData data)
        {
            // Each call makes a new serializer, and every public read-write property except the
            // XmlIgnore ones becomes an XML element.
            var serializer = new XmlSerializer(typeof(SettingsData));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, data);
                return writer.ToString();
            }
        }

        private static SettingsData Deserialize(string xml)
        {
            var serializer = new XmlSerializer(typeof(SettingsData));
            using (var reader = new StringReader(xml))
            {
                // A root element that does not match SettingsData makes Deserialize throw, and the
                // caller's catch turns that into null.
                return serializer.Deserialize(reader) as SettingsData;
            }
        }
    }
}
