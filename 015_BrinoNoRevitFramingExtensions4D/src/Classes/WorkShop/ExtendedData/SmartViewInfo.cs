/*
 * Stores a view configuration record on a Revit element through extensible storage and reads it
 * back. PersistOn serializes the whole object to XML and stores it in a string dictionary field of
 * the schema, under a key equal to the field name. It then refreshes a global cache entry keyed by
 * the element's UniqueId plus "AssemblyViewInfo". GetPersisted answers from that cache when
 * UseCache is set, handing over GetPersistedInner as the loader; that method reads the dictionary
 * and deserializes it with a different serializer than the one used for writing. Failures on both
 * paths are swallowed, so callers see null or no change.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.LicenseManager;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using BrinoNo.Revit.FramingExtensions4D.Frame.Layers;
using BrinoNo.Revit.FramingExtensions4D.Frame.ScheduledElementEditor;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections.Generic;
using System.Windows;
using PersistSerializer = BrinoNo.Revit.Extentions.Utilities.Serializer;
using ReadSerializer = BrinoNo.Utilities.SerializationUtils.Serializer;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData
{

    /// <summary>
    /// Generic over the configuration item so the constructor can copy the view type, layer and
    /// template straight from any IViewConfigItem.
    /// </summary>
    public class SmartViewInfo<T> where T : Frame.AssemblyView.IViewEditor.IViewConfigItem
    {
        public T SmartViewConfigItem;
        /// <summary>
        /// These Invalid markers and the -1 ids stay in place when the parameterless constructor is
        /// used.
        /// </summary>
        public RevitAssemblyViewType AssemblieViewType = RevitAssemblyViewType.Invalid;
        public FrameLayerType LayerType = FrameLayerType.INVALID;
        public SmartViewInfo<T> hostView = null;
        /// <summary>
        /// -1 means no template; the constructor sets it only when the config has a ViewTemplate.
        /// </summary>
        public int ViewTemplateId = -1;
        public int ScheduleTemplateId = -1;

        public SmartViewInfo()
        { }
        public SmartViewInfo(T viewConfig,bool isMakeshifAssembly=false)
        {
            IsMakeshiftAssemblyView = isMakeshifAssembly;
            SmartViewConfigItem = viewConfig;
            AssemblieViewType = viewConfig.AssemblieViewType;
            if (viewConfig.ViewTemplate != null)
            {
                ViewTemplateId = viewConfig.ViewTemplate.ViewTemplateID;
            }
            LayerType = viewConfig.LayerType;
        }

        public bool _isMakeshiftAssemblyView = false;
        public bool IsMakeshiftAssemblyView { get => _isMakeshiftAssemblyView; set => _isMakeshiftAssemblyView = value; }

        public void PersistOn(Element element)
        {
            try
            {
                // GetOrCreateSchema lets the first write in a document succeed, whereas the read
                // path uses GetSchema and never creates it.
                var schema = AssemblyViewInfoDataPersistance.GetOrCreateSchema();
                if (schema != null)
                {
                    var entity = new Entity(schema);
                    var extEntity = element.GetEntity(schema);
                    IDictionary<string, string> temp = new Dictionary<string, string>();
                    var field = schema.GetField(AssemblyViewInfoDataPersistance.FieldName);
                    // An existing entity is reused together with its dictionary so entries under
                    // other keys survive; otherwise a new entity starts from an empty dictionary.
                    if (extEntity.IsValid())
                    {
                        entity = extEntity;
                        temp = entity.Get<IDictionary<string, string>>(field);
                    }
                    // Replacing through the indexer avoids the duplicate-key exception that Add
                    // would throw when the record was written before.
                    if (temp.ContainsKey(AssemblyViewInfoDataPersistance.FieldName))
                    {
                        temp[AssemblyViewInfoDataPersistance.FieldName] = PersistSerializer.SerializeXml(this);
                    }
                    else
                    {
                        temp.Add(AssemblyViewInfoDataPersistance.FieldName, PersistSerializer.SerializeXml(this));
                    }
                    entity.Set(field, temp);
                    // SetEntity changes the document, so Revit needs an open transaction here;
                    // without one the exception is swallowed and nothing is stored or cached.
                    element.SetEntity(entity);
                    // Caching the live instance lets a later GetPersisted for the same element
                    // skip deserialization.
                    if (UseCache)
                    {
                        Cache.GlobalCache.CacheManager.Set(element.UniqueId + "AssemblyViewInfo", this);

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// As a static field of a generic class, each closed type SmartViewInfo&lt;T&gt; has its
        /// own flag.
        /// </summary>
        public static bool UseCache = true;
        public static SmartViewInfo<T> GetPersisted(Element element)
        {
            SmartViewInfo<T> item = null;
            try
            {
                if (element != null)
                {
                    if (UseCache)
                    {
                        return Cache.GlobalCache.CacheManager.Get(element.UniqueId + "AssemblyViewInfo", () => GetPersistedInner(element));
                    }
                    else
                    {
                        return GetPersistedInner(element);
                    }
                }
            }
            catch { }
            // Null when the element is null or the cache lookup throws.
            return item;
        }
        private static SmartViewInfo<T> GetPersistedInner(Element element)
        {
            SmartViewInfo<T> item = null;

            try
            {


                if (element != null)
                {
                    // GetSchema only returns an existing schema; when no record was ever written,
                    // item stays null.
                    var schema = AssemblyViewInfoDataPersistance.GetSchema();
                    if (schema != null)
                    {
                        Entity extEntity = element.GetEntity(schema);
                        if (extEntity != null && extEntity.IsValid())
                        {
                            IDictionary<string, string> dict = extEntity.Get<IDictionary<string, string>>(
                                AssemblyViewInfoDataPersistance.FieldName);
                            try
                            {
                                // A dictionary without the key throws in the indexer, and this
                                // inner catch leaves item null.
                                item = ReadSerializer.DeserializeXml(dict[AssemblyViewInfoDataPersistance.FieldName], typeof(SmartViewInfo<T>), true) as SmartViewInfo<T>;
                            }
                            catch
                            {
                            }

                        }
                    }
                }
            }
            catch
            {
            }


            return item;
        }

        /// <summary>
        /// Registers the supplied template list for the view type before resolving the template,
        /// then returns its name. An empty string stands for no config, no template, an unresolved
        /// template or any error.
        /// </summary>
        internal string GetViewTemplateName(Document document, List<ElementAndIdAndName> AllTemplates)
        {
            try
            {
                if (SmartViewConfigItem != null && SmartViewConfigItem.ViewTemplate != null)
                {
                    SmartViewConfigItem.ViewTemplate.SetAllViewTemplates(document, AllTemplates, SmartViewConfigItem.AssemblieViewType);
                    var vt = SmartViewConfigItem.ViewTemplate.GetTemplate(document);
                    if (vt != null)
                    {
                        return vt.Name;
                    }
                }
            }
            catch { }
            return "";
        }
    }
}
