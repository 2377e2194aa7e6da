using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class SubComponentsUtils
    {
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
