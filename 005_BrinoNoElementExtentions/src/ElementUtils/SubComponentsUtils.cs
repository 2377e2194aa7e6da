using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class SubComponentsUtils
    {
        /// <summary>
        /// Each family instance replaced by the innermost instances nested in it; other elements
        /// stay as they are.
        /// </summary>
        public static List<Element> GetAllLowestLevelSubcomonents(this List<Element> elements)
        {
            var result = new List<Element>();
            foreach (Element element in elements)
            {
                var subComponents = (element as FamilyInstance)?.GetSubComponentIds().Select(element.Document.GetElement).ToList();
                result.AddRange(subComponents == null || subComponents.Count == 0 ? new List<Element> { element } : GetAllLowestLevelSubcomonents(subComponents));
            }
            return result;
        }

        /// <summary>
        /// The element and the family instances it is nested in, innermost first.
        /// </summary>
        public static void GetAllSuperComponents(Element element, ref List<Element> superComponents)
        {
            superComponents = new List<Element>();
            for (Element current = element; current != null; current = (current as FamilyInstance)?.SuperComponent)
            {
                superComponents.Add(current);
            }
        }
    }
}
