using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class HostUtils
    {
        /// <summary>
        /// The element a family instance is placed in or on; null for other elements.
        /// </summary>
        public static Element GetHost(Element element)
        {
            return (element as FamilyInstance)?.Host;
        }

        /// <summary>
        /// The family instances placed in or on the instance.
        /// </summary>
        public static List<Element> GetInsertedElements(this FamilyInstance familyInstance)
        {
            return new FilteredElementCollector(familyInstance.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(x => x.Host?.Id == familyInstance.Id).Cast<Element>().ToList();
        }

        /// <summary>
        /// What the instances of the type's family are hosted by (None when the family does not
        /// say).
        /// </summary>
        public static FamilyHostingBehavior GetFamilyHostingBehavior(FamilySymbol familySymbol)
        {
            Parameter hosting = familySymbol?.Family?.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
            return hosting == null ? FamilyHostingBehavior.None : (FamilyHostingBehavior)hosting.AsInteger();
        }
    }
}
