using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static partial class CollectorUtils
    {
        /// <summary>
        /// The categories with the given ids that hold elements in the document (types with
        /// elementTypes), by name.
        /// </summary>
        public static Dictionary<string, Category> GetAllCategories(HashSet<int> categoryIds, Document document, bool elementTypes)
        {
            List<Element> elements = null;
            return GetAllCategories(categoryIds, document, elementTypes, false, ref elements);
        }

        /// <summary>
        /// As above; collectElements also hands back the elements found.
        /// </summary>
        public static Dictionary<string, Category> GetAllCategories(HashSet<int> categoryIds, Document document, bool elementTypes, bool collectElements, ref List<Element> elements)
        {
            var categories = new Dictionary<string, Category>();
            if (collectElements) elements = new List<Element>();
            var collector = new FilteredElementCollector(document);
            IEnumerable<Element> found = elementTypes ? collector.WhereElementIsElementType() : collector.WhereElementIsNotElementType();
            foreach (Element element in found.Where(e => e.Category != null && (categoryIds == null || categoryIds.Contains(e.Category.Id.IntegerValue))))
            {
                if (!categories.ContainsKey(element.Category.Name)) categories.Add(element.Category.Name, element.Category);
                if (collectElements) elements.Add(element);
            }
            return categories.OrderBy(c => c.Key).ToDictionary(c => c.Key, c => c.Value);
        }
    }
}
