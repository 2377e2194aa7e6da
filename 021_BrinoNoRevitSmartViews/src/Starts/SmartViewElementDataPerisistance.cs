using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace BrinoNo.Revit.SmartViews.Starts
{
    /// <summary>
    /// What an element keeps of the smart views made for it, in extensible storage: the ids of the
    /// views (and, for a stack, of the stack's elements, the stack host last) and the name of the
    /// configuration ("stack name\configuration name" for a stack). An element has one slot for
    /// its own views and one for the views of a stack it is in; the persistence works on the slot
    /// of its kind, and asked for the other one, on the other.
    /// </summary>
    public class SmartViewElementDataPerisistance
    {
        private const string FieldName = "SmartViews";
        private static readonly Guid SchemaGuid = new Guid("8D0A6B41-3C7E-4F0B-9E26-5A1D7C93E2F4");
        private readonly bool _useForStackElements;
        private readonly bool _bothSlots;

        /// <summary>
        /// With bothSlots, an element that has a configuration in either slot counts as having one.
        /// </summary>
        public SmartViewElementDataPerisistance(bool useForStackElements, bool bothSlots = false)
        {
            _useForStackElements = useForStackElements;
            _bothSlots = bothSlots;
        }

        public IList<ElementId> RetrieveDataFromElement(Element element, bool otherSlot = false)
        {
            var ids = Read(element).TryGetValue(Key(otherSlot, "Ids"), out string text) ? text : string.Empty;
            return ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => new ElementId(int.Parse(x))).ToList();
        }

        public string GetSmartViewsConfigName(Element element)
        {
            var stored = Read(element);
            stored.TryGetValue(Key(false, "Config"), out string name);
            if (string.IsNullOrEmpty(name) && _bothSlots)
            {
                stored.TryGetValue(Key(true, "Config"), out name);
            }
            return name;
        }

        /// <summary>
        /// Keeps the ids, the stack host's id last, with the configuration name; needs an open
        /// transaction.
        /// </summary>
        public void AddViewIdsSchemaToElement(Element element, List<ElementId> ids, string configurationName, string stackName = null, ElementId stackHostId = null)
        {
            var stored = new List<ElementId>(ids);
            if (stackHostId != null)
            {
                stored.Add(stackHostId);
            }
            StoreDataInElement(element, stored, configurationName, stackName, stackHostId, false);
        }

        /// <summary>
        /// Replaces what the slot keeps; no ids clear it. Needs an open transaction.
        /// </summary>
        public void StoreDataInElement(Element element, IList<ElementId> ids, string configurationName = null, string stackName = null,
            ElementId stackHostId = null, bool otherSlot = false)
        {
            var stored = Read(element);
            stored[Key(otherSlot, "Ids")] = ids == null ? string.Empty : string.Join(",", ids.Select(x => x.IntegerValue));
            stored[Key(otherSlot, "Config")] = string.IsNullOrEmpty(stackName) ? configurationName ?? string.Empty : stackName + "\\" + configurationName;
            var entity = new Entity(GetSchema());
            entity.Set(FieldName, (IDictionary<string, string>)stored);
            element.SetEntity(entity);
        }

        private string Key(bool otherSlot, string what)
        {
            return (_useForStackElements != otherSlot ? "Stack" : "Single") + what;
        }

        private static Dictionary<string, string> Read(Element element)
        {
            var entity = element.GetEntity(GetSchema());
            var stored = entity.IsValid() ? entity.Get<IDictionary<string, string>>(FieldName) : null;
            return stored == null ? new Dictionary<string, string>() : new Dictionary<string, string>(stored);
        }

        private static Schema GetSchema()
        {
            var schema = Schema.Lookup(SchemaGuid);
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
