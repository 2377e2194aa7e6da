using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils.StorageClasses
{
    /// <summary>
    /// An element's id and unique id, kept so the element can be found again later (both must
    /// match, so a reused id is not mistaken for the element).
    /// </summary>
    public class ElementIdAndGuid
    {
        public int Id { get; set; }

        public string Guid { get; set; }

        public ElementIdAndGuid()
        {
        }

        public ElementIdAndGuid(Element element)
        {
            Id = element.Id.IntegerValue;
            Guid = element.UniqueId;
        }

        public static List<ElementIdAndGuid> ConvertList(List<Element> elements)
        {
            return elements?.Where(x => x != null).Select(x => new ElementIdAndGuid(x)).ToList() ?? new List<ElementIdAndGuid>();
        }

        /// <summary>
        /// Deletes the listed elements that still exist and belong to the view. True when none of
        /// them is left in the view afterwards; false when nothing listed was found.
        /// </summary>
        public static bool DeleteElementsByOwnerView(Document document, ElementId ownerViewId, List<ElementIdAndGuid> elements)
        {
            if (document == null || elements == null)
            {
                return false;
            }
            var ids = new List<ElementId>();
            foreach (var item in elements)
            {
                Element element = CollectorUtils.GetElement(document, item.Guid);
                if (element != null && element.Id.IntegerValue == item.Id && element.OwnerViewId == ownerViewId)
                {
                    ids.Add(element.Id);
                }
            }
            if (ids.Count == 0)
            {
                return false;
            }
            document.Delete(ids);
            return ids.All(x => document.GetElement(x) == null);
        }
    }
}
