using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class HostUtils
    {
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
