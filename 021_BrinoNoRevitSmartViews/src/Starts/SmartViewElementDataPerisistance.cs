using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils.PersistanceUtils;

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
        private static readonly GeneralElementSchema<SmartViewLinks> Schema = new GeneralElementSchema<SmartViewLinks>(
            new Guid("8D0A6B41-3C7E-4F0B-9E26-5A1D7C93E2F4"), "SmartViews", "The smart views made for the element.", "SmartViews");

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
            return Slot(Read(element), otherSlot).Ids.Select(x => new ElementId(x)).ToList();
        }

        public string GetSmartViewsConfigName(Element element)
        {
            var links = Read(element);
            var name = Slot(links, false).ConfigurationName;
            return string.IsNullOrEmpty(name) && _bothSlots ? Slot(links, true).ConfigurationName : name;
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
            var links = Read(element);
            var slot = Slot(links, otherSlot);
            slot.Ids = ids == null ? new List<int>() : ids.Select(x => x.IntegerValue).ToList();
            slot.ConfigurationName = string.IsNullOrEmpty(stackName) ? configurationName : stackName + "\\" + configurationName;
            Schema.SaveInfo(element, links);
        }

        private SmartViewLink Slot(SmartViewLinks links, bool otherSlot)
        {
            return _useForStackElements != otherSlot ? links.Stack : links.Single;
        }

        private static SmartViewLinks Read(Element element)
        {
            return Schema.GetInfo(element) ?? new SmartViewLinks();
        }
    }

    public class SmartViewLinks
    {
        public SmartViewLink Single { get; set; } = new SmartViewLink();

        public SmartViewLink Stack { get; set; } = new SmartViewLink();
    }

    public class SmartViewLink
    {
        public List<int> Ids { get; set; } = new List<int>();

        public string ConfigurationName { get; set; }
    }
}
