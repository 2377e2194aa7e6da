using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The tags a tool placed in a view, kept on the view under the tool's key.
    /// </summary>
    public class ViewTags
    {
        private const string FieldName = "Tags";

        public List<ViewTagInstance> TagInstances { get; set; } = new List<ViewTagInstance>();

        /// <summary>
        /// The tags kept on the view under the key; none when nothing is kept.
        /// </summary>
        public static ViewTags GetViewTags(View view, string key)
        {
            var schema = Schema.Lookup(SchemaGuid(key));
            var entity = schema == null ? null : view.GetEntity(schema);
            var xml = entity != null && entity.IsValid() ? entity.Get<string>(FieldName) : null;
            if (string.IsNullOrEmpty(xml))
                return new ViewTags();

            using (var reader = new StringReader(xml))
                return (ViewTags)new XmlSerializer(typeof(ViewTags)).Deserialize(reader);
        }

        /// <summary>
        /// Keeps the tags on the view under the key; needs an open transaction.
        /// </summary>
        public bool Persist(View view, string key)
        {
            var guid = SchemaGuid(key);
            var schema = Schema.Lookup(guid);
            if (schema == null)
            {
                var builder = new SchemaBuilder(guid).SetSchemaName(key);
                builder.AddSimpleField(FieldName, typeof(string));
                schema = builder.Finish();
            }

            var writer = new StringWriter();
            new XmlSerializer(typeof(ViewTags)).Serialize(writer, this);

            var entity = new Entity(schema);
            entity.Set(FieldName, writer.ToString());
            view.SetEntity(entity);
            return true;
        }

        /// <summary>
        /// Forgets the tags that are no longer in the document.
        /// </summary>
        public void DeleteMissingTags(Document doc)
        {
            TagInstances.RemoveAll(x => GetTagElement(doc, x) == null);
        }

        public IEnumerable<Element> GetTagElements(Document doc)
        {
            return TagInstances.Select(x => GetTagElement(doc, x)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// Deletes the tags from the document and forgets them; needs an open transaction.
        /// </summary>
        public void DeleteTags(Document doc)
        {
            var ids = GetTagElements(doc).Select(x => x.Id).ToList();
            if (ids.Count > 0)
                doc.Delete(ids);
            TagInstances.Clear();
        }

        private static Element GetTagElement(Document doc, ViewTagInstance tagInstance)
        {
            var element = doc.GetElement(tagInstance.TagId);
            return element != null && (string.IsNullOrEmpty(tagInstance.TagUID) || element.UniqueId == tagInstance.TagUID) ? element : null;
        }

        private static Guid SchemaGuid(string key)
        {
            using (var md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(typeof(ViewTags).FullName + "." + key)));
        }
    }
}
