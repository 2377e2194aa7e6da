using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// Family document parameters: adding them and writing the current type's value.
    /// </summary>
    public static partial class ParameterUtilsAc
    {
        public static FamilyParameter AddParameter(FamilyManager familyManager, string parameterName, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance)
        {
            return familyManager.AddParameter(parameterName, groupTypeId, specTypeId, isInstance);
        }

        public static void Set(FamilyManager familyManager, FamilyParameter familyParameter, double value)
        {
            familyManager.Set(familyParameter, value);
        }

        public static void Set(FamilyManager familyManager, FamilyParameter familyParameter, string value)
        {
            familyManager.Set(familyParameter, value);
        }
    }
}
