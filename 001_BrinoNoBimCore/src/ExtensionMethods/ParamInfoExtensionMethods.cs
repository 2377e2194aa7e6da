using Autodesk.Revit.DB;

using BrinoNo.BimCore.Enums;
using BrinoNo.BimCore.Models.Parameters;

namespace BrinoNo.BimCore.ExtensionMethods
{
    public static class ParamInfoExtensionMethods
    {
        /// <summary>
        /// True when the value belongs to the type or family and so is common to every element of
        /// that type: type and family parameters and the family and type names.
        /// </summary>
        public static bool IsFamilyCommonParameter(this ParamInfo p)
        {
            if (p == null)
                return false;
            switch (p.Source)
            {
                case ParameterSource.Type:
                case ParameterSource.TypeShared:
                case ParameterSource.Family:
                case ParameterSource.FamilyShared:
                case ParameterSource.TypeCalculated:
                    return true;
            }
            switch (p.BiP)
            {
                case BuiltInParameter.ELEM_FAMILY_PARAM:
                case BuiltInParameter.ELEM_TYPE_PARAM:
                case BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM:
                case BuiltInParameter.SYMBOL_NAME_PARAM:
                case BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM:
                    return true;
            }
            return false;
        }
    }
}
