using Autodesk.Revit.DB;

namespace BrinoNo.Revit.UnitUtilities
{
    public static class ParameterUnitExtensions
    {
        /// <summary>
        /// A value typed in the parameter's display unit back to internal units; values of
        /// non-length parameters are returned as they are.
        /// </summary>
        public static double Parameter_DUT_ToApi(this double value, Parameter parameter)
        {
            ForgeTypeId spec = parameter?.Definition?.GetDataType();
            if (spec == null || spec.TypeId != SpecTypeId.Length.TypeId)
                return value;
            if (parameter.Element?.Document?.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                return value;
            return MyUnit.MillimetersToFeet(value);
        }
    }
}
