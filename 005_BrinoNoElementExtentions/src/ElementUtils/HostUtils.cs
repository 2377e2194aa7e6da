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
